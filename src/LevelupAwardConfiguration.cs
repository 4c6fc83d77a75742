/*
 * Reads the levelupAward text resource as a tab-separated table and turns each data row into a
 * LevelupAward holding a shop item, its count, cash and gold. All loading happens in the
 * constructor, so levelupAwards is filled as soon as the object exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelupAwardConfiguration  {
	public class LevelupAward{
		public WeaponConfiguration.ShopItem    item;
		public int itemNum;
		public int cash;
		public int gold;

	}

	public LevelupAwardConfiguration.LevelupAward[]    levelupAwards;
	
	private string fileName = "levelupAward";
	
	public LevelupAwardConfiguration ()
	{
		
		TextAsset awardsFile = Resources.Load(fileName,typeof(TextAsset)) as TextAsset;
		
		string[] lineArray = awardsFile.text.Split ('\n');

		Debug.Log("lineArray:"+lineArray.Length);
		// At least three lines are needed, so a header plus one row with no trailing newline
		// leaves levelupAwards null; row 0 is always skipped as the header.
		if(lineArray.Length>2)
		{
			List<LevelupAwardConfiguration.LevelupAward> workingList = new List<LevelupAwardConfiguration.LevelupAward>();
			for(int i=1;i<lineArray.Length;i++)
			{
				string[] cells = lineArray[i].Split ('\t');
				// Rows with fewer than four cells, such as a blank last line, are skipped; a
				// non-numeric count, cash or gold cell makes int.Parse throw.
				if(cells.Length>=4)
				{
				
					int j = 0;
					
					
					string item = cells[j++];

					int itemNum = int.Parse(cells[j++]);
				
					int cash = int.Parse(cells[j++]);
					int gold = int.Parse(cells[j++]);

				
					LevelupAwardConfiguration.LevelupAward award = new LevelupAwardConfiguration.LevelupAward();
				
				
					award.item = GameSetting.GetInstance().GetItemWithId(item);
					award.itemNum = itemNum;

				
					award.cash = cash;
					award.gold = gold;

						
					
					workingList.Add(award);
				}
			}
			
			levelupAwards = workingList.ToArray();
		}
	}
}
