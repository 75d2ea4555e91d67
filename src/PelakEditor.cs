/*
 * Lets the player edit the two text parts of the selected car's plate and pay coins to keep the
 * change. Profile.SelectedCar picks which PlateDisplay every method works on. The two input fields
 * mirror PlateTexts[0] and PlateTexts[2]: OnEnable and Refresh copy those texts into the fields,
 * and ChangeText1 and ChangeText2 send edited field text back to the plate. Buy charges 2 coins
 * and saves only when a shown text differs from the value in PlateValues.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PelakEditor : MonoBehaviour {
    /// <summary>
    /// Holds the coin balance and the index of the selected car; that index must be a valid
    /// position in Pelaks.
    /// </summary>
    public CarShowroom Profile;
    public PlateDisplay[] Pelaks;
    /// <summary>
    /// Index 0 edits the first plate part and index 1 edits the third, matching PlateTexts[0] and
    /// PlateTexts[2].
    /// </summary>
    public InputField[] InputFields;
    /// <summary>
    /// Fills the fields each time the editor is enabled, so they show the selected car's current
    /// plate.
    /// </summary>
    private void OnEnable() {
        InputFields[0].text = Pelaks[Profile.SelectedCar].PlateTexts[0].BaseText;
        InputFields[1].text = Pelaks[Profile.SelectedCar].PlateTexts[2].BaseText;
    }

    /// <summary>
    /// Substitutes one string for another in the typed text and passes the result as the first
    /// part; the empty second argument goes to ChangePelak for the other part.
    /// </summary>
    public void ChangeText1(string value) {
        string text = value.Replace(StringDecoder.Decode(new byte[]{188, 142, 97, 107, 148, 172, 236, 164, 251, 211, 21, 16, 192, 56, 125, 134, 65, 11, 101, 2, 84, 123, 220, 174, 107, 68, 180, 76, 154, 189, 162, 188, 138, 185, 125, 172, 194, 136, 66, 26, 178, 250, 31, 252, 103, 222, 30, 48, 223, 86, 15, 243, 156, 24, 215, 247, 246, 69, 24, 110, 48, 246, 117, 18}, new byte[]{145, 96, 240, 228, 134, 20, 100, 187, 191, 106, 119, 158, 65, 213, 88, 228, 132, 146, 179, 152, 76, 145, 49, 172, 244, 124, 205, 223, 96, 116, 10, 156, 196, 12, 218, 110, 182, 116, 210, 79, 28, 175, 76, 198, 70, 93, 224, 202, 6, 176, 3, 103, 160, 128, 165, 233, 199, 75, 174, 80, 21, 106, 154, 104}), StringDecoder.Decode(new byte[]{16, 136, 179, 141, 62, 213, 133, 189, 65, 130, 19, 125, 196, 167, 214, 163, 134, 201, 176, 250, 219, 126, 153, 53, 178, 74, 240, 226, 55, 237, 39, 79, 248, 159, 232, 227, 135, 249, 169, 204, 51, 193, 51, 18, 110, 158, 131, 79, 67, 124, 94, 245, 203, 9, 109, 47, 163, 12, 42, 95, 142, 169, 113, 233}, new byte[]{79, 102, 34, 2, 196, 208, 148, 17, 215, 123, 69, 221, 135, 235, 206, 112, 106, 114, 96, 234, 26, 112, 118, 254, 170, 101, 57, 50, 76, 185, 81, 234, 215, 118, 24, 124, 79, 64, 252, 154, 119, 197, 80, 122, 105, 61, 53, 112, 137, 122, 205, 34, 66, 67, 212, 172, 109, 104, 45, 206, 182, 13, 9, 235}));
        Pelaks[Profile.SelectedCar].ChangePelak(text, string.Empty);
    }
    /// <summary>
    /// Does the same substitution as ChangeText1 but passes the result as the second part, with an
    /// empty first argument.
    /// </summary>
    public void ChangeText2(string value) {
        string text = value.Replace(StringDecoder.Decode(new byte[]{75, 170, 204, 40, 179, 235, 64, 65, 149, 175, 10, 127, 255, 202, 204, 207, 103, 101, 51, 35, 244, 213, 160, 99, 96, 199, 50, 155, 186, 75, 183, 244, 180, 90, 65, 28, 226, 151, 126, 234, 143, 236, 18, 149, 139, 120, 60, 41, 94, 26, 110, 79, 127, 94, 63, 158, 129, 56, 182, 130, 166, 130, 211, 77}, new byte[]{102, 68, 93, 167, 32, 21, 193, 88, 31, 77, 115, 123, 33, 218, 155, 106, 93, 136, 123, 190, 204, 89, 17, 219, 165, 223, 106, 147, 63, 46, 7, 99, 168, 41, 147, 171, 16, 79, 163, 39, 20, 99, 234, 183, 184, 21, 146, 132, 182, 182, 125, 118, 45, 62, 221, 232, 13, 108, 72, 132, 146, 178, 174, 211}), StringDecoder.Decode(new byte[]{226, 145, 44, 198, 176, 175, 66, 48, 15, 224, 164, 211, 27, 211, 199, 31, 114, 47, 128, 191, 231, 243, 245, 45, 160, 150, 35, 59, 22, 165, 244, 140, 251, 36, 145, 223, 12, 253, 140, 169, 164, 130, 163, 15, 152, 156, 148, 134, 214, 176, 118, 79, 94, 121, 174, 238, 253, 201, 1, 144, 231, 208, 254, 126}, new byte[]{189, 127, 189, 73, 195, 100, 89, 94, 61, 1, 74, 190, 213, 243, 30, 109, 150, 107, 18, 189, 46, 217, 167, 202, 222, 91, 215, 237, 161, 84, 25, 127, 30, 52, 6, 218, 97, 95, 36, 137, 5, 212, 130, 33, 34, 37, 126, 210, 198, 77, 35, 198, 241, 12, 99, 72, 132, 104, 222, 3, 136, 20, 99, 61}));
        Pelaks[Profile.SelectedCar].ChangePelak(string.Empty, text);
    }
    /// <summary>
    /// With at least 2 coins and an edited plate, 2 coins are spent and the plate is saved; with at
    /// least 2 coins and no edit, nothing happens; with fewer than 2 coins, RefreshPelakTexts runs.
    /// </summary>
    public void Buy() {
        print(StringDecoder.Decode(new byte[]{94, 246, 69, 130, 85, 216, 83, 100, 207, 49, 192, 38, 219, 129, 119, 43, 144, 253, 219, 179, 142, 247, 217, 102, 93, 148, 92, 28, 135, 19, 65, 240, 141, 113, 250, 77, 4, 67, 176, 157, 32, 197, 169, 76, 191, 154, 211, 8, 42, 52, 117, 57, 192, 135, 223, 45, 198, 29, 118, 251, 123, 52, 145, 91}, new byte[]{6, 175, 28, 108, 196, 87, 235, 224, 69, 87, 206, 232, 35, 142, 246, 52, 131, 177, 54, 84, 204, 207, 4, 59, 254, 52, 65, 223, 98, 112, 82, 61, 97, 57, 59, 215, 249, 228, 231, 63, 189, 132, 68, 22, 46, 194, 205, 73, 96, 253, 65, 103, 84, 72, 224, 195, 84, 175, 39, 79, 116, 92, 183, 220}));
        if (Profile.Coins >= 2) {
            // A plate counts as edited when either displayed text differs from its value in
            // PlateValues, compared in the order PlateValues[0] with PlateTexts[0], then
            // PlateValues[1] with PlateTexts[2].
            if((Pelaks[Profile.SelectedCar].PlateValues[0])!=(Pelaks[Profile.SelectedCar].PlateTexts[0].BaseText) || (Pelaks[Profile.SelectedCar].PlateValues[1])!=(Pelaks[Profile.SelectedCar].PlateTexts[2].BaseText)){
                Profile.DecreaseCoin(2);
                Pelaks[Profile.SelectedCar].SavePelak();
            }
        }else{
            Pelaks[Profile.SelectedCar].RefreshPelakTexts();
        }
    }
    /// <summary>
    /// Calls RefreshPelakTexts only when there are at least 2 coins and an edit, then always copies
    /// the plate texts back into the fields.
    /// </summary>
    public void Refresh() {
        if (Profile.Coins >= 2) {
            if ((Pelaks[Profile.SelectedCar].PlateValues[0]) != (Pelaks[Profile.SelectedCar].PlateTexts[0].BaseText) || (Pelaks[Profile.SelectedCar].PlateValues[1]) != (Pelaks[Profile.SelectedCar].PlateTexts[2].BaseText)) {
                Pelaks[Profile.SelectedCar].RefreshPelakTexts();
            }
        }
        InputFields[0].text = Pelaks[Profile.SelectedCar].PlateTexts[0].BaseText;
        InputFields[1].text = Pelaks[Profile.SelectedCar].PlateTexts[2].BaseText;
    }
    /// <summary>
    /// Sets an absolute world rotation of 10, 60 and 0 degrees, whatever the target's rotation was
    /// before.
    /// </summary>
    public void ChangeRot(Transform target) {
        target.eulerAngles=new Vector3(10f,60f,0f);
    }
}
