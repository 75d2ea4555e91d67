/*
 * On its first run for a given PlayerPrefs flag, it records the flag and leaves the parent shown;
 * afterwards it hides the parent. Single-car mode also hides it.
 */
using UnityEngine;

public class PlayerPrefsGate : MonoBehaviour
{
    public int KeySuffix;
    
    private void Start()
    {
        if(FindObjectOfType<CarSelector>().IsSingleCarMode == true)
        {
            transform.parent.gameObject.SetActive(false);
        }
        string checkKey = StringDecoder.Decode(new byte[]{180,249,171,213,215,176,36,142,172,223,131,196,158,135,57,65,166,79,71,226,163,12,186,52,146,220,198,127,216,229,53,177,73,169,70,202,131,9,205,73,101,232,110,219,127,171,112,151,20,100,254,72,186,226,255,74,0,198,222,172,40,57,230,5}, new byte[]{220,156,199,165,57,33,171,243,175,98,214,43,220,226,211,237,74,167,125,73,192,129,218,75,67,24,95,109,82,145,172,36,160,139,18,234,45,188,58,215,188,160,204,142,32,253,219,201,157,121,165,103,145,34,237,238,250,247,142,61,196,149,181,68});
        // A KeySuffix of 0 adds nothing, while 3 appends "3", so each gate can keep a separate
        // flag.
        string checkSuffix = KeySuffix == 0 ? string.Empty : KeySuffix.ToString();
        if (!PlayerPrefs.HasKey(checkKey + checkSuffix))
        {
            // No return follows the single-car hide, so the flag is written even then.
            PlayerPrefs.SetInt(checkKey + checkSuffix, 1);
        } else
        {
            transform.parent.gameObject.SetActive(false);
        }
        
    }
}
