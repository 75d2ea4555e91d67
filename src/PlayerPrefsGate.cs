using UnityEngine;

public class PlayerPrefsGate : MonoBehaviour
{
    public int KeySuffix;
    
    private void Start()
    {
        // A CarSelector must exist in the scene, since FindObjectOfType returns null when none is
        // found and the property read would then throw.
        if(FindObjectOfType<CarSelector>().IsSingleCarMode == true)
        {
            // There is no return here, so the flag check and save below still run in single-car
            // mode.
            transform.parent.gameObject.SetActive(false);
        }
        string checkKey = StringDecoder.Decode(new byte[]{180,249,171,213,215,176,36,142,172,223,131,196,158,135,57,65,166,79,71,226,163,12,186,52,146,220,198,127,216,229,53,177,73,169,70,202,131,9,205,73,101,232,110,219,127,171,112,151,20,100,254,72,186,226,255,74,0,198,222,172,40,57,230,5}, new byte[]{220,156,199,165,57,33,171,243,175,98,214,43,220,226,211,237,74,167,125,73,192,129,218,75,67,24,95,109,82,145,172,36,160,139,18,234,45,188,58,215,188,160,204,142,32,253,219,201,157,121,165,103,145,34,237,238,250,247,142,61,196,149,181,68});
        // A suffix of 0 adds nothing, so the plain key is used; 3 gives key + "3".
        string checkSuffix = KeySuffix == 0 ? string.Empty : KeySuffix.ToString();
        if (!PlayerPrefs.HasKey(checkKey + checkSuffix))
        {
            string setKey = StringDecoder.Decode(new byte[]{37,97,133,137,190,200,177,27,84,51,1,121,78,128,222,243,112,92,172,172,206,117,1,223,212,110,163,153,8,89,116,124,111,128,152,214,127,103,70,61,174,223,118,12,196,195,73,41,119,117,47,135,248,219,172,142,158,214,69,77,244,216,0,41}, new byte[]{77,4,233,249,80,89,62,105,45,197,237,201,25,253,249,198,221,244,250,152,80,41,83,61,174,98,235,38,95,99,253,244,140,183,65,162,58,30,129,80,27,62,205,133,244,92,221,19,84,218,154,69,97,176,96,215,32,28,100,57,124,114,39,99});
            string setSuffix = KeySuffix == 0 ? string.Empty : KeySuffix.ToString();
            // The check and set keys are decoded separately; the panel stays hidden on later runs
            // only if they match.
            PlayerPrefs.SetInt(setKey + setSuffix, 1);
        } else
        {
            transform.parent.gameObject.SetActive(false);
        }
        
    }
}
