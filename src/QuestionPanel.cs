/*
 * Displays a question and a set of answer buttons. Setting Question, directly or through
 * AddQuestion, tests the text against a decoded regular-expression pattern. The result chooses
 * left or right alignment before the text goes to the label. The variadic AddButton rebuilds the
 * answer buttons by cloning the first child of buttons, which acts as the template. Active flips
 * the panel's visibility.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UPersian.Components;

public class QuestionPanel : MonoBehaviour
{
    [SerializeField] private RtlText question;
    [SerializeField] private Transform buttons;

    public string Question
    {
        set
        {
            if (Regex.IsMatch(value, StringDecoder.Decode(
                new byte[] { 11, 235, 170, 139, 209, 135, 239, 59, 22, 200, 178, 56, 228, 40, 135, 136, 250, 180, 44, 229, 209, 147, 181, 68, 174, 11, 174, 90, 143, 142, 33, 17, 29, 176, 137, 14, 225, 58, 206, 118, 216, 127, 62, 84, 180, 238, 62, 159, 207, 127, 123, 138, 137, 112, 41, 144, 7, 110, 69, 193, 29, 225, 243, 77 },
                new byte[] { 80, 170, 135, 209, 176, 170, 149, 102, 248, 89, 61, 24, 188, 53, 176, 44, 148, 82, 33, 114, 140, 47, 19, 57, 105, 87, 26, 51, 115, 243, 183, 102, 230, 72, 14, 127, 159, 194, 190, 3, 19, 7, 148, 200, 213, 131, 166, 50, 113, 16, 139, 3, 159, 128, 56, 84, 82, 22, 156, 145, 3, 19, 119, 184 })))
            {
                question.alignment = TextAnchor.MiddleLeft;
            }
            else
            {
                question.alignment = TextAnchor.MiddleRight;
            }
            question.text = value;
        }
    }

    public void AddQuestion(string question)
    {
        Question = question;
    }

    public void AddButton(string text)
    {
        if (text.Length > 0)
            return;
    }

    public void AddButton(params string[] texts)
    {
        if (texts == null || texts.Length <= 0)
            return;

        // The loop counts down from the last child and stops before index 0, so the template
        // survives. A null or empty array has already returned, which leaves the current buttons
        // untouched.
        for (int i = buttons.childCount - 1; i > 0; i--)
        {
            Destroy(buttons.GetChild(i).gameObject);
        }
        foreach (string text in texts)
        {
            // Each clone must carry an RtlText on its root; otherwise GetComponent returns null
            // and the assignment throws.
            Instantiate(buttons.GetChild(0), buttons).GetComponent<RtlText>().text = text;
        }
    }

    public void Active()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
