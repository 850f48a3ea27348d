/*
 * Loads level definitions from a JSON file under the streaming assets folder into a dictionary of
 * Level objects keyed by each level's own number, then serves them by that number. LoadLevels must
 * run before GetLevel or IsExist find anything, and the IsLoaded flag makes it do its work only
 * once. CountLevels works in either state by parsing the file again when nothing is loaded. Order
 * names in the file are turned into ingredients through GameConst.GetIngredientWithName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using WyrmTale;

public class LevelsData : GlobalSingletonBehaviour<LevelsData>
{
	private const string _fileLevels = "Levels.txt";
	public bool IsLoaded { get; set; }
	private Dictionary<int, Level> Levels = new Dictionary<int, Level>();

	private JSON[] GetJsonLevels()
    {
        // Reads and parses the whole file synchronously on each call; File.ReadAllText throws if
        // the file is missing.
        string jsonstring = File.ReadAllText(Application.streamingAssetsPath + "/Levels/" + _fileLevels);
        JSON json = new JSON();
        json.serialized = jsonstring;

        return json.ToArray<JSON>("levels");
    }

	public void LoadLevels()
	{
		// Later calls do nothing, so changes made to the file after the first load are not picked
		// up.
		if (IsLoaded)
		{
			return;
		}

		JSON[] json = GetJsonLevels();
		// Rebuilt from scratch, so a load that threw partway leaves IsLoaded false and the next
		// call starts over instead of adding to half-filled data.
		Levels = new Dictionary<int, Level>();
		int levelsCount = json.Length, number = 0, time = 0, goalMoney = 0, expertMoney = 0, maxBonus = 0, bonusValue = 0, upKeyValue = 0;
        int tablesCount = 0, customersCount = 0, clientTime = 0, typeCustomer = 0, upgradesCount = 0, countOrders = 0, delay = 0;
        for (int l = 0; l < levelsCount; l++)
		{
			number = json[l].ToInt("number");
			time = json[l].ToInt("time");
			goalMoney = json[l].ToInt("goal");
			expertMoney = json[l].ToInt("expert");
			maxBonus = json[l].ToInt("maxBonus");
			List<Table> tables = new List<Table>();
			Dictionary<string, int> upgrades = new Dictionary<string, int>();
			Dictionary<string, int> bonusTasks = new Dictionary<string, int>();
			JSON[] jsonTables = json[l].ToArray<JSON>("tables");
			JSON[] jsonUpgrades = json[l].ToArray<JSON>("upgrades");
			JSON[] jsonBonusTasks = json[l].ToArray<JSON>("bonusTasks");
			tablesCount = jsonTables.Length;
			for (int p = 0; p < jsonTables.Length; p++)
			{
				string tag = jsonTables[p].ToString("tag");
				int numTable = jsonTables[p].ToInt("number");
				// A repeated table number within one level keeps the first table and ignores later
				// ones, with all their customers.
				if (TableIsExist(tables, numTable))
				{
					continue;
				}
				List<Client> clients = new List<Client>();
				JSON[] jsonCustomers = jsonTables[p].ToArray<JSON>("customers");
                customersCount = jsonCustomers.Length;
                for (int n = 0; n < jsonCustomers.Length; n++)
				{
					typeCustomer = jsonCustomers[n].ToInt("type");
					clientTime = jsonCustomers[n].ToInt("time");
					delay = jsonCustomers[n].ToInt("delay");
                    // OfType drops null elements and the check below drops empty strings, so blank
                    // orders never become ClientOrder objects; a name with no matching ingredient
                    // still yields a ClientOrder holding null.
                    List<string> customOrders = jsonCustomers[n].ToArray<string>("orders").OfType<string>().ToList();
					List<ClientOrder> orders = new List<ClientOrder>();
					countOrders = customOrders.Count;
					for (int k = 0; k < customOrders.Count; k++)
					{
						if (!string.IsNullOrEmpty(customOrders[k]))
						{
							orders.Add(new ClientOrder(GameConst.GetIngredientWithName(customOrders[k])));
						}
					}
					clients.Add(new Client(typeCustomer, clientTime, delay, orders));
				}
				tables.Add(new Table(tag, numTable, clients));
			}
			upgradesCount = jsonUpgrades.Length;
			for (int m = 0; m < jsonUpgrades.Length; m++)
			{
				string upkey = jsonUpgrades[m].ToString("key");
				upKeyValue = jsonUpgrades[m].ToInt("value");
				// As with tables, the first value for a repeated upgrade key wins; bonus task keys
				// below follow the same rule.
				if (upgrades.ContainsKey(upkey))
				{
					continue;
				}
				upgrades.Add(upkey, upKeyValue);
			}
			bonusValue = jsonBonusTasks.Length;
			for (int m = 0; m < jsonBonusTasks.Length; m++)
			{
				string bkey = jsonBonusTasks[m].ToString("key");
				bonusValue = jsonBonusTasks[m].ToInt("value");
				if (bonusTasks.ContainsKey(bkey))
				{
					continue;
				}
				bonusTasks.Add(bkey, bonusValue);
			}
			// Dictionary.Add throws ArgumentException when two levels share a number, which ends
			// the load with IsLoaded still false.
			Levels.Add(number, (new Level(number, time, goalMoney, expertMoney, maxBonus, tables, upgrades, bonusTasks)));
		}

		IsLoaded = true;
	}

	public bool TableIsExist(List<Table> tables, int num)
	{
		foreach (var it in tables)
		{
			// Null entries are skipped rather than compared.
			if (it == null || it.Number != num)
			{
				continue;
			}
			return true;
		}
		return false;
	}

	private void AddText(FileStream fs, string value)
	{
		// GetBytes never writes the byte-order mark that the true argument enables, so only the
		// string's own bytes reach the stream.
		byte[] info = new UTF8Encoding(true).GetBytes(value);
		fs.Write(info, 0, info.Length);
	}

	public bool IsExist(int number)
	{
		return Levels.ContainsKey(number);
	}

    public Level GetLevel(int number)
    {
        if (Levels.ContainsKey(number))
        {
            return Levels[number];
        }

        // Numbers with no level, and any number asked for before LoadLevels has run, give null.
        return null;
    }


    public int CountLevels
    {
        get
        {
            if (IsLoaded) {  return Levels.Count(); }

            // Before loading, the count is the length of the file's levels array, and the file is
            // read and parsed again on every get.
            return GetJsonLevels().Length;
        }
        
    }
}
