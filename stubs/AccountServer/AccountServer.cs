// Stand-in for the game's account server: sign-up, sign-in and cloud saves over form posts, kept in
// memory while it runs. It prints a line for each request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class AccountServer
{
    readonly HttpListener listener = new HttpListener();
    public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();
    public readonly Dictionary<string, string> Saves = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        Start(args[0]);
        Console.WriteLine("Account server at " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static AccountServer Start(string prefix)
    {
        AccountServer server = new AccountServer();
        server.listener.Prefixes.Add(prefix);
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string answer = Answer(HttpUtility.ParseQueryString(body));
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(NameValueCollection form)
    {
        string user = form["username"] ?? string.Empty;
        string kind;
        string answer;
        lock (Saves)
        {
            if (form["data"] != null)
            {
                kind = "save";
                Saves[user] = form["data"];
                answer = "ok";
            }
            else if (form["signin"] == "1")
            {
                kind = "sign-in";
                answer = Accounts.TryGetValue(user, out string password) && password == form["password"] ? "ok" : "wrong username or password";
            }
            else
            {
                kind = "sign-up";
                answer = Accounts.TryAdd(user, form["password"]) ? "ok" : "username is taken";
            }
        }
        Console.WriteLine(kind + " " + user + ": " + answer);
        return answer;
    }
}
