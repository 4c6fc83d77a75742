/*
 * Loads the weapon table from a tab-separated text asset in Resources and turns each data line
 * into a WeaponTableDataRow. The first line is skipped as a header. Each later line is trimmed of
 * spaces and line ends, split on tabs, and its first 23 columns are read in a fixed order. Lines
 * with fewer columns are logged and dropped, and the remaining rows keep file order in rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class WeaponTableData
{
    /// <summary>
    /// 全局武器清单
    /// </summary>
    public WeaponTableDataRow[] rows;

    // Use this for initialization
    const string fileName = "snip_zombie_weapon";
    public WeaponTableData()
    {
        TextAsset binAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;

        // Splitting on newline alone leaves a carriage return at each line end; the Trim below
        // removes it but keeps a trailing tab, so an empty last column still counts. A trailing
        // empty line yields a single word, so it is logged and skipped like any short row.
        string[] lineArray = binAsset.text.Split("\n"[0]);

        // A file of one line, the header alone, returns early and leaves rows null rather than empty.
        if (lineArray.Length < 2)
        {
            return;
        }

        List<WeaponTableDataRow> allRows = new List<WeaponTableDataRow>();

        // Starting at 1 skips the header line.
        for (int i = 1; i < lineArray.Length; i++)
        {
            WeaponTableDataRow newRow = new WeaponTableDataRow();
            string[] wordArray = lineArray[i].Trim(' ', '\r').Split("\t"[0]);
            if (wordArray.Length < 23)
            {
                Debug.LogError("Error words length:" + lineArray[i] + " index:" + i);
                continue;
            }

            // k walks the columns in file order, so this order is the column layout: 0 id, 3
            // level, 9 cash, 10 gold, 19 description, 22 feature. Inserting a column shifts every
            // read after it.
            int k = 0;

            newRow.id = wordArray[k++];
            newRow.name = wordArray[k++];

            newRow.showName = wordArray[k++];

            // Parse throws on a malformed number and nothing here catches it, so one bad cell
            // stops the whole constructor instead of skipping that row. Decimals are read with a
            // dot whatever the device's locale.
            newRow.level = int.Parse(wordArray[k++]);
            newRow.damage = int.Parse(wordArray[k++]);
            newRow.acc = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.fireRate = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.reloadRate = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.ammo = int.Parse(wordArray[k++]);
            // Cash is read before gold, and unlockCash before unlockGold, although the row class
            // declares gold first. Only this read order matters.
            newRow.cash = int.Parse(wordArray[k++]);
            newRow.gold = int.Parse(wordArray[k++]);
            newRow.unlockCash = int.Parse(wordArray[k++]);
            newRow.unlockGold = int.Parse(wordArray[k++]);
            newRow.unlockLevel = int.Parse(wordArray[k++]);
            newRow.Rdamage = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.Racc = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.RfireRate = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.RreloadRate = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);
            newRow.Rammo = double.Parse(wordArray[k++], CultureInfo.InvariantCulture);

            newRow.description = wordArray[k++];

            newRow.pricePerClip = int.Parse(wordArray[k++]);
            newRow.buyClipCount = int.Parse(wordArray[k++]);
            newRow.feature = wordArray[k++];

            allRows.Add(newRow);
        }

        rows = allRows.ToArray();
    }

    /// <summary>
    /// 全局武器清单的一行
    /// </summary>
    public class WeaponTableDataRow
    {
        public string id;
        public string name;

        public string showName;

        public int level;
        public int damage;
        public double acc;
        public double fireRate;
        public double reloadRate;
        public int ammo;
        public int gold;
        public int cash;

        public int unlockGold;
        public int unlockCash;
        public int unlockLevel;

        public double Rdamage;
        public double RfireRate;
        public double RreloadRate;
        public double Rammo;
        public double Racc;

        public string description;

        public int pricePerClip;
        public int buyClipCount;
        public string feature;

    }

}
