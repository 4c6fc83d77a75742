/*
 * Fills one cell of the weapon list from a UserWeapon and passes clicks to WeaponManagerLogic. Set
 * weapon and weaponManagerLogic before calling updateData. updateData toggles the new marker, sets
 * the name and icon, picks the frame and tint, and shows the lock with its unlock level.
 */
using UnityEngine;

public class WeaponScenTableCell : MonoBehaviour {

    public UserWeapon weapon;
    public UILabel nameLabel;
    public UISprite weaponSprite;
    public GameObject lockObject;
    public UILabel unlockLabel;
    public UISprite bg;
    public UISprite newSign;

    public WeaponManagerLogic weaponManagerLogic;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void updateData()
    {
        // With a null weapon every widget keeps whatever it showed before.
        if (weapon != null)
        {
            //new sign
            if (GameSetting.GetInstance().isNewWeapon(weapon))
            {
                newSign.gameObject.SetActive(true);
            }
            else
            {
                newSign.gameObject.SetActive(false);
            }

            nameLabel.text = weapon.showName;
            weaponSprite.spriteName = weapon.name;

            // Selection is checked first. The selected weapon always gets the highlighted frame
            // and full colour, even with a pack count of zero. An unselected weapon with no pack
            // items is dimmed to half grey at half alpha.
            if (weapon == weaponManagerLogic.currentSelectedWeapon)
            {
                bg.spriteName = "weaponFrameForce";
                weaponSprite.color = new Color(1, 1, 1, 1);
            }
            else if (GameSetting.GetInstance().getPackItemNum(weapon.id) > 0)
            {

                bg.spriteName = "weaponFrame";
                weaponSprite.color = new Color(1, 1, 1, 1);
            }
            else
            {
                bg.spriteName = "weaponFrame";
                weaponSprite.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            

            // The lock overlay does not depend on the frame choice, so a locked weapon can still
            // carry the selected frame.
            if (weapon.isLocked)
            {
                unlockLabel.text = "Lv." + weapon.unlockLevel.ToString();
                lockObject.SetActive(true);
            }
            else
            {
                lockObject.SetActive(false);
            }
        }

    }

    private void OnClick()
    {
        Debug.Log("OnClick Weapon Cell");
        // The cell's weapon, which may be null, is handed to the manager as it is.
        weaponManagerLogic.OnSelectWeapon(weapon);
    }
}
