/*
 * Shows whether the showroom's selected car is unlocked. If Start found a Button, it sets the
 * Button's interactable flag; otherwise it shows or hides the whole object. It also shows or hides
 * the object when Refresh runs before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarStateView : MonoBehaviour
{
    private Button button;
    private void Start()
    {
        button = GetComponent<Button>();
    }
    public void Refresh(CarShowroom showroom)
    {
        if (!showroom.CarUnlocked[showroom.SelectedCar])
        {
            if (button == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                button.interactable = false;
            }
        }
        else if (button == null)
        {
            gameObject.SetActive(true);
        }
        else
        {
            button.interactable = true;
        }
    }
}
