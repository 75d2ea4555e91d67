/*
 * Shows a plate's first and third RtlText parts from two stored values. It loads them from
 * PlayerPrefs on Awake and writes them back on SavePelak, under the object's name followed by 0 or
 * 1.
 */
using UnityEngine;
using UPersian.Components;

public class PlateDisplay : MonoBehaviour
{
    public RtlText[] PlateTexts;
    public string[] PlateValues;

    private void Awake()
    {
        PlateValues[0] = PlayerPrefs.GetString(name + 0, PlateValues[0]);
        PlateValues[1] = PlayerPrefs.GetString(name + 1, PlateValues[1]);
        RefreshPelakTexts();
    }

    public void ChangePelak(string first, string second)
    {
        // Empty strings leave a part as it is, and nothing is saved until SavePelak.
        if (first.Length > 0)
        {
            PlateTexts[0].text = first;
        }
        if (second.Length > 0)
        {
            PlateTexts[2].text = second;
        }
    }

    public void SavePelak()
    {
        PlateValues[0] = PlateTexts[0].BaseText;
        PlateValues[1] = PlateTexts[2].BaseText;
        PlayerPrefs.SetString(name + 0, PlateValues[0]);
        PlayerPrefs.SetString(name + 1, PlateValues[1]);
    }

    public void RefreshPelakTexts()
    {
        PlateTexts[0].text = PlateValues[0];
        PlateTexts[2].text = PlateValues[1];
    }
}
