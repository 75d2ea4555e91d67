/*
 * Signs a user up or in, and saves game data, by posting forms to the URL in check and reading the
 * reply. A sign-in or sign-up counts as successful only when the request has no error and the body
 * is exactly ok. It then sets logged and _username, writes the user name and shifted copies of the
 * name and password to PlayerPrefs, and calls MainMenuLoaded to show the menus. SaveDataCloud does
 * nothing until logged is set. It counts started saves in saveRequestsCount against finished ones
 * in savingCount, so the blocker is hidden only when the last outstanding save returns.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Newtonsoft.Json
{
    public partial class UsernameWindow
    {
        /// <summary>
        /// manual marks an attempt the user started: only such attempts raise signcount and show
        /// the failure reason in errorText.
        /// </summary>
        IEnumerator _checkusername(string user, string pass, bool signin, bool manual)
        {
            if (manual) signcount++;
            WWWForm form = new WWWForm();
            form.AddField("username", user);
            form.AddField("password", pass);
            form.AddField("signin", signin ? "1" : "0");
            WWW www = new WWW(check, form);
            yield return www;
            if (www.error == null && www.text == "ok")
            {
                logged = true;
                _username = user;
                PlayerPrefs.SetString(StringDecoder.Decode(new byte[]{128, 78, 15, 24, 120, 97, 39, 153, 195, 4, 243, 37, 6, 228, 181, 145, 175, 94, 35, 118, 113, 64, 239, 136, 113, 204, 223, 144, 138, 66, 143, 36, 28, 48, 111, 91, 28, 222, 185, 32, 32, 175, 224, 108, 198, 109, 103, 77, 93, 182, 23, 221, 84, 235, 167, 118, 230, 254, 128, 236, 87, 239, 150, 143}, new byte[]{245, 61, 106, 106, 22, 0, 74, 252, 45, 149, 124, 118, 108, 58, 13, 244, 160, 197, 55, 240, 43, 65, 13, 159, 105, 51, 235, 163, 110, 189, 20, 185, 93, 84, 113, 76, 55, 73, 124, 41, 105, 248, 182, 167, 126, 184, 250, 200, 149, 168, 152, 28, 250, 225, 88, 42, 178, 33, 102, 242, 84, 208, 223, 13}), user);
                // The key names come from StringDecoder; the password is stored with each UTF-8
                // byte raised by 7, so ab becomes hi.
                PlayerPrefs.SetString(StringDecoder.Decode(new byte[]{231, 219, 101, 169, 69, 175, 160, 107, 149, 253, 143, 242, 194, 204, 56, 122, 208, 134, 61, 137, 239, 200, 9, 154, 121, 65, 52, 189, 202, 184, 232, 255, 239, 1, 28, 19, 125, 178, 96, 80, 209, 76, 27, 168, 158, 12, 199, 42, 103, 223, 39, 145, 146, 74, 7, 28, 27, 118, 253, 222, 206, 230, 85, 172}, new byte[]{151, 186, 22, 218, 50, 192, 210, 15, 123, 108, 0, 126, 35, 73, 209, 57, 114, 165, 178, 71, 3, 235, 94, 155, 100, 110, 211, 157, 89, 228, 130, 46, 133, 207, 61, 127, 96, 56, 238, 28, 40, 63, 48, 61, 104, 17, 31, 192, 67, 17, 136, 189, 158, 104, 108, 40, 34, 54, 131, 86, 181, 8, 98, 105}), ShiftBytes(pass, 7));
                PlayerPrefs.SetString(StringDecoder.Decode(new byte[]{162, 205, 7, 53, 128, 20, 74, 5, 144, 50, 158, 234, 216, 233, 124, 11, 64, 47, 127, 79, 255, 208, 179, 88, 217, 12, 22, 254, 46, 46, 179, 198, 20, 207, 97, 62, 2, 251, 234, 249, 209, 236, 251, 211, 7, 76, 193, 199, 61, 249, 219, 218, 115, 136, 140, 173, 241, 140, 218, 2, 196, 247, 53, 54}, new byte[]{215, 190, 98, 71, 238, 117, 39, 96, 126, 163, 17, 126, 73, 215, 159, 189, 62, 144, 45, 115, 117, 59, 186, 103, 43, 104, 62, 231, 116, 19, 123, 78, 53, 43, 91, 11, 16, 12, 204, 198, 211, 100, 20, 186, 120, 112, 150, 205, 72, 214, 51, 217, 240, 88, 93, 114, 10, 93, 235, 205, 34, 187, 30, 59}), user);
                PlayerPrefs.SetString(StringDecoder.Decode(new byte[]{42, 85, 235, 59, 207, 252, 22, 240, 41, 226, 40, 84, 205, 106, 73, 77, 171, 118, 177, 248, 217, 184, 243, 149, 97, 132, 5, 247, 71, 147, 163, 17, 8, 28, 198, 241, 143, 63, 53, 117, 12, 45, 176, 49, 221, 121, 196, 118, 150, 160, 74, 191, 74, 55, 46, 86, 142, 246, 254, 225, 39, 177, 154, 84}, new byte[]{95, 38, 142, 73, 161, 157, 123, 149, 199, 115, 167, 93, 248, 213, 222, 146, 13, 49, 64, 100, 159, 161, 47, 37, 189, 181, 168, 127, 93, 134, 149, 35, 35, 100, 123, 127, 88, 92, 167, 171, 6, 208, 76, 128, 132, 115, 159, 54, 95, 71, 36, 217, 85, 240, 247, 85, 15, 154, 128, 68, 9, 38, 157, 225}), user);
                // Here the name's bytes are lowered by 12, so a (97) becomes U (85).
                PlayerPrefs.SetString(StringDecoder.Decode(new byte[]{3, 170, 239, 61, 78, 7, 227, 252, 54, 200, 163, 242, 187, 45, 31, 9, 69, 12, 104, 23, 134, 164, 96, 141, 206, 163, 218, 215, 110, 66, 243, 59, 54, 82, 199, 151, 217, 178, 183, 200, 98, 115, 245, 81, 227, 170, 17, 78, 67, 49, 223, 66, 244, 203, 124, 138, 147, 160, 205, 209, 218, 218, 190, 61}, new byte[]{115, 216, 138, 75, 61, 110, 132, 146, 95, 166, 77, 99, 52, 22, 147, 122, 95, 75, 35, 69, 76, 92, 149, 129, 250, 210, 13, 126, 106, 47, 113, 206, 1, 130, 209, 185, 199, 66, 237, 130, 248, 243, 224, 98, 4, 53, 217, 107, 133, 237, 33, 232, 203, 42, 176, 131, 147, 133, 32, 93, 203, 249, 163, 147}), ShiftBytes(user, -12));
                MainMenuLoaded();
            }
            else
            {
                prevuser = user;
                prevsignin = signin;
                // The transport error is shown in preference to the body when both exist.
                if (manual) errorText.text = www.error ?? www.text;
            }
        }

        static string ShiftBytes(string text, int amount)
        {
            Byte[] data = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < data.Length; i++)
            {
                // Byte arithmetic wraps modulo 256: a negative amount cast to Byte becomes 256
                // plus that amount, so -12 adds 244.
                data[i] += (Byte)amount;
            }
            return Encoding.UTF8.GetString(data);
        }

        public void MainMenuLoaded()
        {
            if (logged)
            {
                usertxt.text = _username;
                profilename.text = _username;
                window.SetActive(false);
                menus[0].SetActive(true);
                menus[1].SetActive(true);
            }
        }

        public void SaveDataCloud(bool exit, bool silent)
        {
            if (!logged) return;
            // A later call overwrites exitAfterSave, so whether the game quits depends on the last
            // request made before the saves finish.
            exitAfterSave = exit;
            saveRequestsCount++;
            saving = true;
            if (!silent) blocker.SetActive(true);
            StartCoroutine(_savedata());
        }

        IEnumerator _savedata()
        {
            WWWForm form = new WWWForm();
            form.AddField("username", _username);
            form.AddField("data", Compress(JsonConvert.SerializeObject(new { changeVehicle.Coins, changeVehicle.SelectedCar, changeVehicle.CarUnlocked })));
            WWW www = new WWW(check, form);
            yield return www;
            // Failed requests count as finished too. With two saves started, the first to return
            // leaves 1 of 2 and the blocker up; the second hides it, even after silent saves.
            savingCount++;
            if (savingCount == saveRequestsCount)
            {
                saving = false;
                blocker.SetActive(false);
                if (exitAfterSave) Application.Quit();
            }
        }
    }
}
