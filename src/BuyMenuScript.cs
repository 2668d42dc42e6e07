/*
 * Finds the buy rows in the scene by name, Buy0, Buy1 and so on, until one is missing, and gives
 * each a store item id by position and a button label. A row whose item, or the full package, is
 * already in the stored purchases reads PLAY with a blue colour block; the others read BUY with
 * the store price. onBuyClicked hides this overlay's event system, hands control back to the menu,
 * starts the purchase and destroys the overlay; exit does the same without buying.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class BuyMenuScript : MonoBehaviour
{
    /// <summary>
    /// Handles cached per row in Start so a click can be resolved by row index.
    /// </summary>
    class Row
    {
        public string price;
        public string itemId;
        public GameObject gameobject;
        public Text ButtonTxt;
        public Button btn;

    };

    public GameObject root;
    List<Row> allRows = new List<Row>();

    // Use this for initialization
    void Start()
    {
        int i = 0;
        while (true)
        {

            GameObject buyItem = GameObject.Find("Buy" + i);
            if (buyItem == null)
                break;

            Row row = new Row();
            row.gameobject = buyItem;
            row.ButtonTxt = GameObject.Find(buyItem.name + "BuyButton/Text").GetComponent<Text>();
            row.btn = GameObject.Find(buyItem.name + "BuyButton").GetComponent<Button>();
            // Row 0 is full.package1, 1 training, 2 basics, and row 3 and every later row map to
            // session.
            row.itemId = (i == 0 ? "full.package1" : i == 1 ? "training" : i == 2 ? "basics" : "session");
            row.price = Config.storeA.GetItemPrice(row.itemId);

            allRows.Add(row);
            // Owning full.package1 marks every row as owned.
            if (Config.serial.get_purchases().itemsIds.Contains(row.itemId) || Config.serial.get_purchases().itemsIds.Contains("full.package1"))
            {
                row.ButtonTxt.text = "PLAY";
                // A new ColorBlock starts zeroed, so fields left unset here, such as disabledColor
                // and fadeDuration, stay zero.
                ColorBlock cb = new ColorBlock();
                cb.normalColor = new Color32(4, 7, 186, 255);
                cb.highlightedColor = new Color32(4, 7, 186, 255);
                cb.pressedColor = new Color32(100, 100, 100, 255);
                cb.colorMultiplier = 1;
                row.btn.colors = cb;

            }
            else
                row.ButtonTxt.text = "BUY  " + row.price;
            ++i;
        }

    }

    /// <summary>
    /// index is the row position from Start and must be below the number of rows found.
    /// </summary>
    public void onBuyClicked(int index)
    {
        GameObject.Find("BuyEventSystem").SetActive(false);
        Config.imsMenuScript.ImBack();
        Config.imsMenuScript.buy(allRows[index].itemId);
        Destroy(root);
    }

    public void exit()
    {
        if (root == null)
        {
            GMscript.print("Root==NULL");
            root = GameObject.Find("BuyRoot");
        }
        if (Config.imsMenuScript == null)
        {
            GMscript.print("Config.imsMenuScript==NULL");
        }
        try
        {
            // The root is destroyed before ImBack, so if the menu script is missing the exception
            // is logged after the overlay is already gone.
            Destroy(root);
            Config.imsMenuScript.ImBack();
        }
        catch (Exception ex)
        {
            GMscript.print("Exception at buy.exit() " + ex.ToString());
        }
    }

    public void onPlayClicked()
    {
        SceneManager.LoadScene(Config.menuScreenString);
    }


    // Update is called once per frame
    void Update()
    {

    }




}
