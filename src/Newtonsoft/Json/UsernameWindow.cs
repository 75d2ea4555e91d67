/*
 * Keeps one instance of this component alive across scene loads, restores a saved username and
 * password from PlayerPrefs at startup, and checks username and password input before starting the
 * _checkusername coroutine. When a second copy starts in a later scene, it hands its scene object
 * references to the surviving instance, calls MainMenuLoaded on it and destroys itself, so the
 * static instance keeps pointing at the first copy. Stored strings are read back by shifting each
 * UTF-8 byte by a constant. Static helpers pair a byte shift with Base64, and a length prefix with
 * GZip, so each encoding round-trips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;
using System.IO;
using System.Text;
using System.IO.Compression;

namespace Newtonsoft.Json
{
    public partial class UsernameWindow : MonoBehaviour
    {
        public string check;
        public InputField username;
        public InputField password;
        public Text usertxt;

        bool firstStart;
        /// <summary>
        /// menus[0] and menus[1] are shown on the offline path in Start, so the array needs at
        /// least two entries.
        /// </summary>
        public GameObject[] menus;
        public GameObject uiCanvas;
        public GameObject deleteCurrentData;
        public CarShowroom changeVehicle;
        public UnlockController modes;
        public PaintSelectionLoader loadgamedata;
        public SteeringWheelControl steeringwheel;
        public CarSelector2 hubcapShop;
        /// <summary>
        /// Set to the first copy that runs Start; later copies forward their references to it and
        /// destroy themselves.
        /// </summary>
        public static UsernameWindow instance;
        public RtlText profilename;
        public RtlText errorText;
        public Text profileuser;
        public Image profilephoto;
        [SerializeField] Sprite[] avatars;
        [SerializeField] GameObject blocker;
        /// <summary>
        /// Username, request kind and attempt count from the last request; SignUp and SignIn
        /// compare against these to skip repeated requests, and they stop once signcount reaches 3.
        /// </summary>
        string prevuser;
        bool prevsignin;
        int signcount;
        public AudioSource source;

        [HideInInspector]
        public string _username;
        public GameObject selectAvatarWindow;
        public GameObject window;

        [HideInInspector]
        public bool inGame;
        int selectedAvatarIndex;

        [HideInInspector]
        public bool logged;
        int savingCount;
        int saveRequestsCount;
        [HideInInspector]
        public bool saving;
        [HideInInspector]
        public bool exitAfterSave;
        public Image avatarImage;

        void Start()
        {
            // A surviving instance exists, so this copy is the duplicate from the newly loaded
            // scene, and its serialized references replace the survivor's references with this
            // scene's objects.
            if (instance != null)
            {
                UsernameWindow u = instance;
                u.changeVehicle = changeVehicle;
                u.selectAvatarWindow = selectAvatarWindow;
                u.window = window;
                u.source = source;
                u.modes = modes;
                u.hubcapShop = hubcapShop;
                // hubcapShop is assigned just above, so Awake runs on this scene's component.
                u.hubcapShop.Awake();
                u.blocker = blocker;
                u.profilephoto = profilephoto;
                u.profileuser = profileuser;
                u.profilename = profilename;
                u.errorText = errorText;
                u.steeringwheel = steeringwheel;
                u.loadgamedata = loadgamedata;
                u.uiCanvas = uiCanvas;
                u.deleteCurrentData = deleteCurrentData;
                u.menus = menus;
                u.usertxt = usertxt;
                u.username = username;
                u.password = password;
                u.avatarImage = avatarImage;
                // Called after the references are copied, so MainMenuLoaded works with this
                // scene's objects.
                u.MainMenuLoaded();
                // Destroying the whole GameObject removes the duplicate; only the instance
                // assigned in the else branch persists.
                Destroy(this.gameObject);
            }
            else
            {
                hubcapShop.Awake();
                instance = this;
                // Keeps this object, and the login state in its fields, alive when scenes change.
                DontDestroyOnLoad(this.gameObject);
                // The branch depends on whether one PlayerPrefs key is present; when it is, the
                // else branch deletes a key and removes the audio source instead of restoring a
                // login.
                if (!PlayerPrefs.HasKey(StringDecoder.Decode(new byte[]{253, 89, 184, 117, 51, 120, 135, 205, 138, 183, 87, 17, 102, 75, 202, 65, 123, 12, 233, 188, 7, 205, 63, 7, 24, 31, 185, 63, 2, 67, 51, 6, 234, 247, 149, 255, 172, 226, 216, 172, 173, 92, 149, 135, 75, 66, 64, 138, 81, 123, 175, 230, 224, 113, 141, 229, 222, 211, 94, 119, 19, 87, 53, 161}, new byte[]{152, 33, 209, 1, 221, 233, 8, 78, 93, 86, 228, 113, 106, 234, 61, 96, 66, 20, 125, 158, 174, 65, 248, 56, 16, 164, 222, 120, 195, 248, 114, 48, 117, 126, 146, 21, 59, 47, 98, 223, 111, 13, 93, 126, 71, 54, 208, 153, 59, 190, 132, 30, 226, 191, 79, 54, 145, 4, 201, 178, 64, 55, 221, 255})))
                {
                    // Without a network connection no server check can run, so the player
                    // continues offline under a locally chosen name and the login window is
                    // hidden.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        usertxt.text = StringDecoder.Decode(new byte[]{54, 190, 96, 77, 60, 211, 183, 174, 230, 112, 123, 20, 168, 158, 246, 254, 219, 13, 202, 151, 33, 161, 1, 71, 192, 101, 212, 106, 249, 130, 74, 125, 180, 204, 25, 236, 244, 201, 176, 232, 252, 19, 176, 11, 202, 136, 75, 59, 171, 137, 120, 98, 12, 252, 176, 126, 237, 67, 205, 62, 216, 164, 23, 131}, new byte[]{121, 216, 6, 33, 85, 189, 210, 64, 119, 255, 158, 139, 71, 214, 80, 4, 208, 254, 75, 88, 219, 192, 103, 187, 199, 71, 13, 69, 24, 140, 223, 227, 54, 33, 54, 212, 63, 219, 131, 118, 175, 82, 88, 18, 47, 254, 35, 88, 133, 242, 235, 240, 209, 205, 61, 64, 66, 136, 77, 28, 137, 75, 112, 215});
                        // Stores 1 under a PlayerPrefs key whenever the offline path is taken.
                        PlayerPrefs.SetInt(StringDecoder.Decode(new byte[]{66, 121, 205, 52, 45, 110, 152, 105, 247, 93, 107, 209, 85, 158, 226, 99, 89, 206, 163, 122, 173, 170, 37, 224, 183, 174, 41, 52, 42, 154, 195, 2, 239, 143, 9, 1, 192, 248, 194, 182, 165, 50, 240, 55, 140, 127, 9, 39, 209, 167, 16, 33, 253, 104, 197, 34, 113, 155, 199, 97, 87, 53, 155, 17}, new byte[]{45, 31, 171, 5, 68, 0, 253, 135, 102, 210, 170, 90, 5, 250, 66, 31, 185, 164, 242, 105, 33, 141, 149, 133, 180, 207, 163, 184, 67, 169, 146, 246, 107, 43, 89, 11, 184, 9, 186, 132, 80, 191, 235, 203, 124, 164, 245, 87, 214, 160, 193, 237, 85, 139, 145, 175, 24, 30, 136, 98, 52, 152, 229, 187}), 1);
                        // The saved string is stored with each UTF-8 byte shifted down, and adding
                        // 12 restores it: a stored byte 85 ('U') becomes 97 ('a'). Byte addition
                        // wraps modulo 256, so 250 becomes 6.
                        string saveString = PlayerPrefs.GetString(StringDecoder.Decode(new byte[]{3, 170, 239, 61, 78, 7, 227, 252, 54, 200, 163, 242, 187, 45, 31, 9, 69, 12, 104, 23, 134, 164, 96, 141, 206, 163, 218, 215, 110, 66, 243, 59, 54, 82, 199, 151, 217, 178, 183, 200, 98, 115, 245, 81, 227, 170, 17, 78, 67, 49, 223, 66, 244, 203, 124, 138, 147, 160, 205, 209, 218, 218, 190, 61}, new byte[]{115, 216, 138, 75, 61, 110, 132, 146, 95, 166, 77, 99, 52, 22, 147, 122, 95, 75, 35, 69, 76, 92, 149, 129, 250, 210, 13, 126, 106, 47, 113, 206, 1, 130, 209, 185, 199, 66, 237, 130, 248, 243, 224, 98, 4, 53, 217, 107, 133, 237, 33, 232, 203, 42, 176, 131, 147, 133, 32, 93, 203, 249, 163, 147}));
                        string decode = string.Empty;
                        if (saveString.Length > 0)
                        {
                            Byte[] data = System.Text.Encoding.UTF8.GetBytes(saveString);
                            for (int i = 0; i < data.Length; i++)
                            {
                                data[i] += 12;
                            }
                            decode = System.Text.Encoding.UTF8.GetString(data);
                        }
                        string storedName = PlayerPrefs.GetString(StringDecoder.Decode(new byte[]{162, 205, 7, 53, 128, 20, 74, 5, 144, 50, 158, 234, 216, 233, 124, 11, 64, 47, 127, 79, 255, 208, 179, 88, 217, 12, 22, 254, 46, 46, 179, 198, 20, 207, 97, 62, 2, 251, 234, 249, 209, 236, 251, 211, 7, 76, 193, 199, 61, 249, 219, 218, 115, 136, 140, 173, 241, 140, 218, 2, 196, 247, 53, 54}, new byte[]{215, 190, 98, 71, 238, 117, 39, 96, 126, 163, 17, 126, 73, 215, 159, 189, 62, 144, 45, 115, 117, 59, 186, 103, 43, 104, 62, 231, 116, 19, 123, 78, 53, 43, 91, 11, 16, 12, 204, 198, 211, 100, 20, 186, 120, 112, 150, 205, 72, 214, 51, 217, 240, 88, 93, 114, 10, 93, 235, 205, 34, 187, 30, 59}));
                        // The stored name is used only when its key exists and it equals the
                        // decoded copy; a mismatch or a missing key falls back to the device name.
                        if (PlayerPrefs.HasKey(StringDecoder.Decode(new byte[]{42, 85, 235, 59, 207, 252, 22, 240, 41, 226, 40, 84, 205, 106, 73, 77, 171, 118, 177, 248, 217, 184, 243, 149, 97, 132, 5, 247, 71, 147, 163, 17, 8, 28, 198, 241, 143, 63, 53, 117, 12, 45, 176, 49, 221, 121, 196, 118, 150, 160, 74, 191, 74, 55, 46, 86, 142, 246, 254, 225, 39, 177, 154, 84}, new byte[]{95, 38, 142, 73, 161, 157, 123, 149, 199, 115, 167, 93, 248, 213, 222, 146, 13, 49, 64, 100, 159, 161, 47, 37, 189, 181, 168, 127, 93, 134, 149, 35, 35, 100, 123, 127, 88, 92, 167, 171, 6, 208, 76, 128, 132, 115, 159, 54, 95, 71, 36, 217, 85, 240, 247, 85, 15, 154, 128, 68, 9, 38, 157, 225})) && decode == storedName)
                        {
                            _username = storedName;
                        }
                        else
                        {
                            // SystemInfo.deviceName gives the player a name without any stored
                            // login.
                            _username = SystemInfo.deviceName;
                        }
                        // Disables the button that holds usertxt, so the name label can't be
                        // clicked while offline.
                        usertxt.transform.parent.GetComponent<Button>().interactable = false;
                        // Shows the first two menus and hides the login window; the return skips
                        // the online credential check below.
                        menus[0].SetActive(true);
                        menus[1].SetActive(true);
                        window.SetActive(false);
                        return;
                    }
                    string user = PlayerPrefs.GetString(StringDecoder.Decode(new byte[]{128, 78, 15, 24, 120, 97, 39, 153, 195, 4, 243, 37, 6, 228, 181, 145, 175, 94, 35, 118, 113, 64, 239, 136, 113, 204, 223, 144, 138, 66, 143, 36, 28, 48, 111, 91, 28, 222, 185, 32, 32, 175, 224, 108, 198, 109, 103, 77, 93, 182, 23, 221, 84, 235, 167, 118, 230, 254, 128, 236, 87, 239, 150, 143}, new byte[]{245, 61, 106, 106, 22, 0, 74, 252, 45, 149, 124, 118, 108, 58, 13, 244, 160, 197, 55, 240, 43, 65, 13, 159, 105, 51, 235, 163, 110, 189, 20, 185, 93, 84, 113, 76, 55, 73, 124, 41, 105, 248, 182, 167, 126, 184, 250, 200, 149, 168, 152, 28, 250, 225, 88, 42, 178, 33, 102, 242, 84, 208, 223, 13}));
                    string pass = PlayerPrefs.GetString(StringDecoder.Decode(new byte[]{231, 219, 101, 169, 69, 175, 160, 107, 149, 253, 143, 242, 194, 204, 56, 122, 208, 134, 61, 137, 239, 200, 9, 154, 121, 65, 52, 189, 202, 184, 232, 255, 239, 1, 28, 19, 125, 178, 96, 80, 209, 76, 27, 168, 158, 12, 199, 42, 103, 223, 39, 145, 146, 74, 7, 28, 27, 118, 253, 222, 206, 230, 85, 172}, new byte[]{151, 186, 22, 218, 50, 192, 210, 15, 123, 108, 0, 126, 35, 73, 209, 57, 114, 165, 178, 71, 3, 235, 94, 155, 100, 110, 211, 157, 89, 228, 130, 46, 133, 207, 61, 127, 96, 56, 238, 28, 40, 63, 48, 61, 104, 17, 31, 192, 67, 17, 136, 189, 158, 104, 108, 40, 34, 54, 131, 86, 181, 8, 98, 105}));

                    // Same thresholds as CheckUserPass: at least 4 characters of username and 6 of
                    // password. Shorter or missing values start no request.
                    if (pass.Length > 5 && user.Length > 3)
                    {
                        // The stored password has each byte shifted up by 7, and subtracting 7
                        // recovers it: 104 becomes 97 ('a'). Values below 0 wrap modulo 256.
                        Byte[] data = System.Text.Encoding.UTF8.GetBytes(pass);
                        for (int i = 0; i < data.Length; i++)
                        {
                            data[i] -= 7;
                        }
                        pass = System.Text.Encoding.UTF8.GetString(data);
                        // Passes the same arguments as SignIn, except the last flag, which SignIn
                        // sets to true.
                        StartCoroutine(_checkusername(user, pass, true, false));

                    }

                }
                else
                {
                    PlayerPrefs.DeleteKey(StringDecoder.Decode(new byte[]{34, 252, 116, 48, 130, 165, 224, 241, 249, 55, 241, 110, 194, 8, 110, 203, 100, 167, 69, 161, 172, 144, 174, 39, 46, 133, 46, 41, 253, 223, 199, 70, 45, 226, 241, 217, 238, 115, 105, 29, 68, 185, 101, 116, 85, 133, 171, 253, 15, 20, 132, 87, 169, 254, 244, 80, 245, 159, 46, 119, 15, 166, 17, 83}, new byte[]{71, 132, 29, 68, 108, 52, 111, 169, 61, 138, 227, 139, 182, 174, 8, 30, 112, 27, 65, 172, 169, 20, 93, 32, 97, 145, 242, 207, 66, 94, 195, 166, 55, 159, 72, 0, 27, 48, 182, 225, 7, 8, 111, 37, 98, 20, 212, 196, 68, 58, 66, 61, 135, 50, 191, 238, 163, 145, 166, 109, 53, 127, 208, 155}));
                    // The null check keeps a missing AudioSource reference from throwing.
                    if (source != null) Destroy(source.gameObject);
                }
            }
        }

        /// <summary>
        /// Starts a request with the sign-in flag false. It is skipped when the last request was
        /// also a sign-up for the same username, or once signcount reaches 3, so repeated presses
        /// don't resend an identical request.
        /// </summary>
        public void SignUp()
        {
            if (CheckUserPass())
            {
                if (prevsignin || username.text != prevuser)
                {
                    if (signcount < 3) StartCoroutine(_checkusername(username.text, password.text, false, true));
                }
            }
        }
        /// <summary>
        /// Mirror of SignUp with the sign-in flag true; a sign-in is skipped only when the previous
        /// request was a sign-in with the same username, or once signcount reaches 3.
        /// </summary>
        public void SignIn()
        {
            if (CheckUserPass())
            {
                if (!prevsignin || username.text != prevuser)
                {
                    if (signcount < 3) StartCoroutine(_checkusername(username.text, password.text, true, true));
                }
            }
        }
        /// <summary>
        /// Returns true only for a username longer than 3 characters and a password longer than 5;
        /// otherwise writes the message for the first failing check to errorText. For example,
        /// "abcd" with "12345" fails on the password, while "abc" fails on the username before the
        /// password is looked at.
        /// </summary>
        bool CheckUserPass()
        {
            if (username.text.Length > 3)
            {
                if (password.text.Length > 5)
                {
                    return true;
                }
                else
                {
                    errorText.text = StringDecoder.Decode(new byte[]{170, 112, 35, 58, 49, 28, 12, 153, 56, 251, 151, 154, 24, 16, 67, 111, 59, 61, 224, 78, 247, 210, 238, 169, 64, 129, 1, 232, 216, 22, 46, 171, 203, 203, 104, 218, 232, 51, 68, 255, 39, 49, 137, 245, 178, 94, 191, 194, 251, 36, 191, 209, 159, 194, 127, 16, 219, 118, 66, 147, 132, 47, 208, 99}, new byte[]{114, 193, 250, 191, 233, 174, 44, 65, 129, 35, 63, 67, 144, 200, 242, 79, 227, 149, 56, 233, 44, 94, 54, 6, 96, 89, 172, 48, 119, 206, 137, 114, 73, 18, 236, 250, 222, 19, 156, 82, 255, 128, 80, 116, 146, 134, 23, 26, 92, 252, 11, 9, 48, 44, 238, 159, 120, 85, 120, 203, 216, 1, 46, 160});
                }
            }
            else
            {
                errorText.text = StringDecoder.Decode(new byte[]{37, 242, 155, 191, 101, 75, 91, 105, 113, 254, 162, 245, 140, 69, 190, 95, 69, 83, 225, 108, 154, 158, 211, 137, 203, 92, 5, 16, 142, 99, 74, 200, 99, 54, 143, 186, 59, 132, 211, 235, 186, 46, 57, 86, 248, 234, 6, 232, 146, 90, 243, 194, 208, 164, 53, 69, 42, 143, 51, 188, 81, 113, 86, 181}, new byte[]{252, 116, 67, 24, 188, 206, 123, 179, 216, 38, 5, 45, 61, 157, 22, 135, 244, 136, 109, 76, 66, 51, 11, 38, 19, 251, 220, 146, 87, 231, 106, 16, 203, 238, 40, 97, 183, 92, 124, 203, 142, 14, 225, 251, 32, 91, 223, 105, 178, 130, 91, 26, 119, 124, 129, 157, 133, 97, 162, 51, 249, 165, 131, 201});
            }
            return false;
        }

        /// <summary>
        /// Reverses Compress(string): Base64 to bytes, subtract 2 from each byte with wraparound,
        /// then read the bytes as UTF-8. Input that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException.
        /// </summary>
        public static string Decompress(string input)
        {
            byte[] data = Convert.FromBase64String(input);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] -= 2;
            }
            return Encoding.UTF8.GetString(data);
        }
        /// <summary>
        /// Adds 2 to each UTF-8 byte and Base64-encodes the result: "A" (65) becomes byte 67 and
        /// then "Qw==". Because the shift wraps modulo 256 in both directions, Decompress(string)
        /// recovers the exact bytes.
        /// </summary>
        public static string Compress(string input)
        {
            byte[] data = Encoding.UTF8.GetBytes(input);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] += 2;
            }
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Expects the layout written by Compress(byte[]): a 4-byte length in BitConverter's native
        /// byte order, then GZip data. The result array is sized from that length up front. The
        /// loop keeps reading because one GZipStream.Read may return fewer bytes than asked, and if
        /// the stream ends early the rest of the array stays zero.
        /// </summary>
        public static byte[] Decompress(byte[] input)
        {
            using (var source = new MemoryStream(input))
            {
                byte[] lengthBytes = new byte[4];
                // Reading the prefix moves the MemoryStream to offset 4, so the GZipStream created
                // next starts at the compressed data.
                source.Read(lengthBytes, 0, 4);

                var length = BitConverter.ToInt32(lengthBytes, 0);
                using (var decompressionStream = new GZipStream(source, CompressionMode.Decompress))
                {
                    var result = new byte[length];
                    int offset = 0;
                    while (offset < length)
                    {
                        int read = decompressionStream.Read(result, offset, length - offset);
                        if (read <= 0) break;
                        offset += read;
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Writes the uncompressed length first so Decompress(byte[]) can size its buffer, then the
        /// GZip data. ToArray is called only after the GZipStream is disposed, because disposing
        /// writes the final GZip block and trailer that Flush alone does not. MemoryStream.ToArray
        /// still works after the stream is closed.
        /// </summary>
        public static byte[] Compress(byte[] input)
        {
            using (var result = new MemoryStream())
            {
                var lengthBytes = BitConverter.GetBytes(input.Length);
                result.Write(lengthBytes, 0, 4);

                using (var compressionStream = new GZipStream(result, CompressionMode.Compress))
                {
                    compressionStream.Write(input, 0, input.Length);
                    compressionStream.Flush();
                }
                return result.ToArray();
            }
        }


    }

}
