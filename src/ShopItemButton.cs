/*
 * Drives one shop entry: on Start it looks up an InventoryManager by object name, registers this
 * entry's SKU with it, and shows a placeholder while the buy button is disabled. Each frame,
 * Update polls the manager. Once the manager reports it is done and returns info for the SKU, the
 * price text is shown, the placeholder is hidden and the button is enabled. If no info comes back
 * and the manager is not waiting, Update asks it to load the inventory again. BuyItem forwards
 * purchases, with a cooldown between them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
   
    public string InventoryObjectName = StringDecoder.Decode(new byte[] {158, 1, 103, 143, 125, 222, 100, 186, 72, 112, 44, 253, 67, 144, 32, 151, 60, 139, 44, 139, 39, 137, 13, 141, 225, 87, 30, 214, 216, 1, 166, 24, 212, 129, 165, 184, 235, 106, 153, 111, 55, 132, 232, 252, 20, 223, 128, 55, 235, 104, 212, 38, 196, 28, 153, 49, 29, 219, 234, 2, 153, 16, 248, 72}, new byte[] {220, 104, 11, 227, 20, 176, 3, 233, 49, 3, 88, 152, 46, 126, 177, 24, 228, 50, 191, 29, 110, 8, 180, 214, 107, 138, 16, 143, 235, 225, 93, 3, 230, 89, 61, 53, 130, 11, 225, 47, 177, 72, 42, 181, 21, 130, 138, 102, 223, 231, 140, 39, 239, 103, 195, 81, 36, 212, 200, 68, 116, 135, 197, 196});
    public Text MessageText;

    public GameObject PlaceholderPanel;

    public string InitialMessage;

    public Button BuyButton;

    private InventoryManager inventoryManager;

    public string ItemSku = string.Empty;

    private float purchaseTimer;

    private float purchaseDelay = 5f;

    private void Start()
    {
        // The manager is found by the GameObject name held in InventoryObjectName, and is only
        // looked up here, so Update and BuyItem depend on Start having run first.
        inventoryManager = GameObject.Find(InventoryObjectName).GetComponent<InventoryManager>();

        if (!string.IsNullOrEmpty(InitialMessage))
        {
            MessageText.text = InitialMessage;
        }

        // The SKU is registered before the first Update, so the later GetItemInfo lookups ask for
        // an item the manager already knows about.
        inventoryManager.AddItemSKU(ItemSku);
        if (PlaceholderPanel != null)
        {
            PlaceholderPanel.SetActive(true);
        }

        if (BuyButton != null)
        {
            BuyButton.interactable = false;
        }

        // Starting the timer at the full delay means the first BuyItem call passes the cooldown
        // check without any wait.
        purchaseTimer = purchaseDelay;
    }

    void Update()
    {
        // The elapsed frame time keeps adding up, so after a purchase resets it to 0 the cooldown
        // runs out on its own.
        purchaseTimer += Time.deltaTime;

        bool active = true;

        ProfileSettings item = null;

        // Until the manager is done, item stays null, which keeps the placeholder on and the
        // button off.
        if (inventoryManager.IsDone())
        {
            item = inventoryManager.GetItemInfo(ItemSku);

            if (item != null)
            {
                //We get the price information
			    MessageText.text = item.GetTextOrDefault(false, StringDecoder.Decode(new byte[] {224, 25, 99, 171, 252, 66, 64, 182, 17, 124, 55, 93, 104, 198, 254, 43, 133, 160, 230, 53, 191, 26, 165, 13, 3, 20, 234, 208, 85, 171, 75, 162, 56, 113, 140, 242, 163, 253, 133, 235, 210, 125, 214, 92, 16, 166, 126, 246, 88, 44, 178, 164, 99, 254, 35, 200, 249, 167, 229, 132, 59, 211, 25, 223}, new byte[] {223, 247, 242, 36, 99, 197, 35, 23, 98, 255, 182, 61, 46, 49, 49, 81, 149, 213, 109, 224, 252, 55, 48, 80, 183, 43, 43, 218, 75, 65, 135, 212, 134, 52, 229, 89, 90, 0, 57, 43, 164, 39, 68, 17, 173, 211, 76, 42, 205, 232, 156, 133, 1, 240, 222, 225, 159, 60, 9, 89, 85, 245, 78, 54}));
            }
            else if (!inventoryManager.IsWating())
            {
                //The shop is done but it no found our product, it may not load all inventory, we get it in this load
                inventoryManager.LoadInventory();
            }
        }

        // For example, on a frame where GetItemInfo returned null, active stays true, so the panel
        // is shown and the button is disabled. Once info exists, both flip.
        if (item != null)
        {
            active = false;
        }

        if (PlaceholderPanel != null)
        {
            PlaceholderPanel.SetActive(active);
        }

        if (BuyButton != null)
        {
            BuyButton.interactable = !active;
        }
    }

    public void BuyItem()
    {
        //We have a timer before buy item for prevent peoples do not accept credit card charge
        //Yes, it happens preaty often. android or ios process payment request too long and users go to top and buy item again, before reload game status. 
        if (purchaseTimer < purchaseDelay)
        {
            Debug.Log(StringDecoder.Decode(new byte[] {188, 106, 246, 227, 230, 174, 19, 65, 42, 40, 191, 115, 213, 224, 227, 90, 116, 227, 161, 96, 61, 203, 226, 157, 75, 31, 206, 172, 188, 80, 89, 239, 4, 58, 3, 97, 195, 238, 239, 134, 213, 17, 1, 19, 212, 143, 43, 142, 220, 221, 150, 32, 147, 106, 3, 94, 148, 216, 58, 7, 99, 153, 146, 97}, new byte[] {254, 31, 143, 195, 148, 203, 98, 52, 79, 91, 203, 83, 185, 143, 128, 49, 90, 13, 48, 239, 30, 181, 68, 66, 215, 133, 34, 44, 255, 165, 16, 132, 171, 26, 102, 238, 28, 247, 175, 69, 119, 171, 45, 53, 215, 177, 217, 248, 79, 89, 18, 107, 62, 152, 121, 202, 7, 58, 213, 52, 181, 25, 89, 87}));
            return;
        }

        // A fresh 12-character random string is passed with every purchase request.
        inventoryManager.PurchaseItem(this.ItemSku, this.RandomString(12));
        // The timer is reset only after a request is sent, so further clicks are ignored for 5
        // seconds, which is about 300 frames at 60 fps.
        purchaseTimer = 0f;
    }

    private string RandomString(int size)
    {
        string chars = StringDecoder.Decode(new byte[]{10, 223, 14, 155, 133, 122, 247, 196, 65, 154, 183, 34, 113, 224, 106, 178, 7, 90, 143, 90, 219, 171, 227, 46, 248, 51, 149, 244, 219, 51, 10, 129, 80, 83, 52, 124, 160, 123, 181, 11, 159, 245, 134, 3, 120, 185, 61, 25, 39, 102, 177, 244, 107, 184, 56, 113, 18, 168, 26, 241, 76, 97, 238, 234}, new byte[]{75, 157, 77, 223, 192, 60, 176, 140, 8, 208, 252, 110, 60, 174, 37, 226, 86, 8, 220, 14, 142, 253, 180, 118, 161, 105, 165, 197, 233, 0, 62, 180, 102, 100, 12, 69, 78, 234, 58, 218, 26, 209, 138, 16, 168, 128, 188, 223, 90, 188, 48, 102, 241, 116, 24, 240, 198, 214, 54, 224, 188, 20, 227, 152});

        // The same character set is repeated size times and one character is picked from it for
        // each position. Random.Range with ints excludes the upper bound, so every index stays
        // within the string.
        return new string(Enumerable.Repeat(chars, size).Select(s => s[Random.Range(0, s.Length)]).ToArray());
    }
}
