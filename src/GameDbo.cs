/*
 * Keeps the player's economy in PlayerPrefs: the coin total, per-tool counts under two key
 * families (bought tools and in-game temporary ones), a daily login streak and the high score.
 * BuyTool matches a name against each key, charges that key's price through ConsumeCoin and
 * credits the tool through AddTool, while ConsumeTool takes tools away again. GetTool and
 * GetTempTool walk EffectSet and EffectSetTemp and keep the keys whose stored count is positive.
 * DailyCoinReward and ComboDays both read and rewrite the same last-day and streak keys, so
 * whichever runs first on a new day claims it. All data lives in PlayerPrefs, so separate
 * instances see the same values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDbo {
    /// <summary>
    /// These strings are PlayerPrefs keys, so changing one abandons whatever players already saved
    /// under it.
    /// </summary>
    public static  string KEY_HIGH_SCORE = "user_high_score_20140228";  
    public static  string KEY_TOTAL_COIN = "total_coin_key_s";  
	
	
	/// <summary>
	/// Keys for tool counts that last between games; each one also keys EffectSet and is matched by
	/// BuyTool against a price below.
	/// </summary>
	public static string KEY_TOOL_DOUBLE = "num_double_buy";
	public static string KEY_TOOL_STEP = "num_step_buy";
	public static string KEY_TOOL_BOMB = "num_bomb_buy";
	public static string KEY_TOOL_THUNDER = "num_thunder_buy";
	public static string KEY_TOOL_BALLOON= "num_balloon_buy";
    public static string KEY_TOOL_BULLDOZER = "num_bulldozer_buy";


    /// <summary>
    /// Keys for tools used inside one game; ClearTempTools zeroes every one of them, and each pairs
    /// with a same-named PRICE_..._TEMP.
    /// </summary>
    public static string KEY_TOOL_DOUBLE_TEMP = "num_double_temp";
    public static string KEY_TOOL_STEP_TEMP = "num_step_temp";
    public static string KEY_TOOL_BOMB_TEMP = "num_bomb_temp";
    public static string KEY_TOOL_THUNDER_TEMP = "num_thunder_temp";
    public static string KEY_TOOL_BALLOON_TEMP = "num_balloon_temp";
    public static string KEY_TOOL_BULLDOZER_TEMP = "num_bulldozer_temp";
    /// <summary>
    /// Coin cost charged once per BuyTool call for the matching temp key, whatever quantity is
    /// added.
    /// </summary>
    public static int PRICE_TOOL_DOUBLE_TEMP = 50;
    public static int PRICE_TOOL_STEP_TEMP = 100;
    public static int PRICE_TOOL_BOMB_TEMP = 50;
    public static int PRICE_TOOL_THUNDER_TEMP = 100;
    public static int PRICE_TOOL_BALLOON_TEMP = 150;
    public static int PRICE_TOOL_BULLDOZER_TEMP = 200;

    /// <summary>
    /// Prices for the persistent keys; they equal the temp prices, but BuyTool reads each one
    /// separately.
    /// </summary>
    public static int PRICE_TOOL_DOUBLE = 50;
    public static int PRICE_TOOL_STEP = 100;
    public static int PRICE_TOOL_BOMB = 50;
    public static int PRICE_TOOL_THUNDER = 100;
    public static int PRICE_TOOL_BALLOON = 150;
    public static int PRICE_TOOL_BULLDOZER = 200;
	
	
	public static string PRICE_BOMB_NUM = "bomb_number";
	public static string PRICE_CROSS_NUM = "cross_number";
	public static string PRICE_COLOUR_NUM = "colour_number";
    public static string PRICE_BULLDOZER_NUM = "bulldozer_number";
	
	/// <summary>
	/// Maps each persistent tool key to the effect it triggers; GetTool builds its list only from
	/// keys listed here, so a new tool needs an entry to be offered.
	/// </summary>
	public static Dictionary<string,BunEffect> EffectSet = new Dictionary<string,BunEffect>
	{
		{KEY_TOOL_DOUBLE,BunEffect.Score},
		{KEY_TOOL_STEP,BunEffect.Step},
		{KEY_TOOL_BOMB,BunEffect.Bomb},
		{KEY_TOOL_THUNDER,BunEffect.Cross},
		{KEY_TOOL_BALLOON,BunEffect.Colour},
        {KEY_TOOL_BULLDOZER,BunEffect.Push}
	};
    /// <summary>
    /// Temp counterpart of EffectSet; ClearTempTools and GetTempTool iterate only these keys.
    /// </summary>
    public static Dictionary<string, BunEffect> EffectSetTemp = new Dictionary<string, BunEffect>
	{
        {KEY_TOOL_DOUBLE_TEMP,BunEffect.Score},
		{KEY_TOOL_STEP_TEMP,BunEffect.Step},
		{KEY_TOOL_BOMB_TEMP,BunEffect.Bomb},
		{KEY_TOOL_THUNDER_TEMP,BunEffect.Cross},
		{KEY_TOOL_BALLOON_TEMP,BunEffect.Colour},
        {KEY_TOOL_BULLDOZER_TEMP,BunEffect.Push}
	};


    /// <summary>
    /// Instance fields holding the PlayerPrefs keys for the date of the last counted login and the
    /// current streak length.
    /// </summary>
    private string KEY_LAST_USE_DAY = "last_day";
    private string KEY_COMBO_DAYS = "combo_day";
    /// <summary>
    /// 获得指定道具数量
    ///  "TOOL_DOUBLE"  "TOOL_STEP"  "TOOL_BOMB"  "TOOL_THUNDER"  "TOOL_BALLOON"  
    /// </summary>
    /// <param name="toolName"></param>
    /// <returns></returns>
	public int GetToolNumByName(string toolName)
	{
		// Any string is accepted as a key, and a name never written returns 0.
		return  PlayerPrefs.GetInt(toolName,0);
    }

    /// <summary>
    /// Clears the temp tools.
    /// </summary>
    public void ClearTempTools()
    {
        // Writes 0 rather than deleting the key, so later reads get 0 either way.
        foreach (KeyValuePair<string, BunEffect> kvp in EffectSetTemp)
        {

            PlayerPrefs.SetInt(kvp.Key, 0);
        }
    }


    /// <summary>
    ///  获得游戏中可用的工具
    /// </summary>
    /// <returns></returns>
    public ArrayList GetTempTool()
    {
        ArrayList alTool = new ArrayList();
        foreach (KeyValuePair<string, BunEffect> kvp in EffectSetTemp)
        {
			
			// Only counts above 0 produce an entry; the EffectTool carries the key and effect but
			// not the count, which callers read with GetToolNumByName.
			int num  = PlayerPrefs.GetInt(kvp.Key,0);
			if(num > 0)
			{
				EffectTool tool = new EffectTool();
				tool.toolName = kvp.Key;
				tool.Effect = kvp.Value;
				alTool.Add(tool);
			}
			
        }
        return alTool;
    }
    /// <summary>
    /// 获得游戏中可用的工具
    /// </summary>
    /// <returns></returns>
    public ArrayList GetTool()
    {
        ArrayList alTool = new ArrayList();
        foreach (KeyValuePair<string, BunEffect> kvp in EffectSet)
        {
			
			// Same filter as GetTempTool, applied to the persistent keys.
			int num  = PlayerPrefs.GetInt(kvp.Key,0);
			if(num > 0)
			{
				EffectTool tool = new EffectTool();
				tool.toolName = kvp.Key;
				tool.Effect = kvp.Value;
				alTool.Add(tool);
				
				
				Debug.Log("Tools:"+kvp.Key + ",Count:"+kvp.Value);
			}
			
        }
        return alTool;
    }

    public void  AddCoin(int c){
		// Reads the stored total and writes the sum back when the comparison against int.MaxValue
		// passes; nothing is returned, so callers can't tell whether the write was skipped.
		int num = PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
		if((num+c) < int.MaxValue)
		{
			PlayerPrefs.SetInt(KEY_TOTAL_COIN,num + c);
		}
	}

    public bool ConsumeCoin(int c)
    {
		int num = PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
        // Fails without changing anything when the balance is short: 40 coins and a price of 50
        // returns false and leaves 40. An exact balance is allowed, so 50 − 50 leaves 0.
        if (num >= c)
        {
            num -= c;
			PlayerPrefs.SetInt(KEY_TOTAL_COIN,num);
            return true;
        }
        return false;
    }
	
	
	public int CoinNum()
	{
		return PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
	}
	

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <returns><c>true</c>, if tool was bought, <c>false</c> otherwise.</returns>
    /// <param name="toolName">Tool name.</param>
    /// <param name="num">Number.</param>
	public bool BuyTool(string toolName, int num)
    {
        

		// Because && short-circuits, ConsumeCoin runs only for the branch whose key matches, so a
		// non-matching test never charges. If the matching branch can't pay, every later check
		// fails on the name and false is returned with no coins taken and no tools added.
		if(toolName.Equals(KEY_TOOL_DOUBLE) && ConsumeCoin(PRICE_TOOL_DOUBLE))
		{
			AddTool(toolName,num);
			return true;
		}
		if(toolName.Equals(KEY_TOOL_STEP) &&ConsumeCoin(PRICE_TOOL_STEP))
		{
			AddTool(toolName,num);
			return true;
		}
		if(toolName.Equals(KEY_TOOL_BOMB)&&ConsumeCoin(PRICE_TOOL_BOMB))
		{
			AddTool(toolName,num);
			return true;
		}
		if(toolName.Equals(KEY_TOOL_THUNDER)&&ConsumeCoin(PRICE_TOOL_THUNDER))
		{
			AddTool(toolName,num);
			return true;
		}
		if(toolName.Equals(KEY_TOOL_BALLOON)&&ConsumeCoin(PRICE_TOOL_BALLOON))
		{
			AddTool(toolName,num);
			return true;
		}

        if (toolName.Equals(KEY_TOOL_BULLDOZER) && ConsumeCoin(PRICE_TOOL_BULLDOZER))
        {
            AddTool(toolName, num);
            return true;
        }
        ////temp tools
        if (toolName.Equals(KEY_TOOL_DOUBLE_TEMP) && ConsumeCoin(PRICE_TOOL_DOUBLE_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }
        if (toolName.Equals(KEY_TOOL_STEP_TEMP) && ConsumeCoin(PRICE_TOOL_STEP_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }
        if (toolName.Equals(KEY_TOOL_BOMB_TEMP) && ConsumeCoin(PRICE_TOOL_BOMB_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }
        if (toolName.Equals(KEY_TOOL_THUNDER_TEMP) && ConsumeCoin(PRICE_TOOL_THUNDER_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }
        if (toolName.Equals(KEY_TOOL_BALLOON_TEMP) && ConsumeCoin(PRICE_TOOL_BALLOON_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }

        if (toolName.Equals(KEY_TOOL_BULLDOZER_TEMP) && ConsumeCoin(PRICE_TOOL_BULLDOZER_TEMP))
        {
            AddTool(toolName, num);
            return true;
        }
		return false;
    }

    /// <summary>
    /// 消费道具
    /// </summary>
    /// <param name="toolName">TOOL_DOUBLE、TOOL_STEP、TOOL_BOMB、TOOL_THUNDER、TOOL_BALLOON</param>
    /// <param name="num">消费个数</param>
    /// <returns>true 道具个数大于消费道具数；否则，false 道具个数小于消费道具数</returns>
    public bool ConsumeTool(string toolName, int num)
    {
		int count = PlayerPrefs.GetInt(toolName,0);
		// All-or-nothing: with 2 held and 3 requested, the result is false and the stored 2 stays.
		if (count >= num)
        {
			count -= num;
			PlayerPrefs.SetInt(toolName,count);
            return true;
        }
        return false;
    }

    public int DailyCoinReward()
    {
        //get last login day timer
        string lastUseGameDay = PlayerPrefs.GetString(KEY_LAST_USE_DAY,string.Empty);
        // The stored date is DateTime.Now turned into its default text and read back by
        // DateTime.Parse, so both steps depend on the device's current culture format.
        if (!lastUseGameDay.Equals(string.Empty))
        {
            DateTime last = DateTime.Parse(lastUseGameDay);
            DateTime today = DateTime.Now;
            TimeSpan diff = today.Subtract(last);
            // Days counts whole 24-hour spans, not calendar days: a last use at 23:00 and a check
            // at 08:00 the next morning gives 0, so no reward yet.
            int days = diff.Days;
            if (days == 0)
            {
                // -1 means no reward today; first run also returns -1, so callers can't tell the
                // two apart.
                return -1;
            }
            else if (days == 1)
            {
                PlayerPrefs.SetString(KEY_LAST_USE_DAY,string.Empty + DateTime.Now);
                int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
                int coinNum = PlayerPrefs.GetInt(KEY_TOTAL_COIN, 0);
                int coinComboSize = 0;
                // The bonus is 10 coins per started block of five streak days, i.e.
                // ceil(streak/5)*10. With a stored streak of 7, 7 % 5 is not 0, so 7/5 + 1 = 2,
                // giving 20 coins and a streak of 8. A streak of 5 gives 5/5 = 1, so 10 coins; a
                // streak of 0 gives 0.
                if (comboDays % 5 == 0)
                {
                    coinComboSize = comboDays / 5;//1 ,2,3
                }
                else
                {
                    coinComboSize = comboDays / 5 + 1;//1 2 3
                }

                if ( (coinNum + coinComboSize * 10) < int.MaxValue){
					PlayerPrefs.SetInt(KEY_TOTAL_COIN, coinNum + coinComboSize * 10);
				}
                if ((comboDays + 1) < int.MaxValue)
                {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, comboDays + 1);
                }
                return coinComboSize * 10;
            }
            else if (days > 1)
            {
                // A gap of two or more days resets the streak to 1 and pays a flat 10 coins.
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);

                PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
                AddCoin(10);
                return 10;
            }
        }
        else
        {
            // First run records today, starts the streak at 1 and credits 10 coins, yet returns -1
            // like an already-claimed day.
            PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
            PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
            AddCoin(10);
            return -1;
        }
        // Reached only when days is negative, as when the clock is set before the stored date;
        // nothing is rewritten then.
        return -1;
    }

    /// <summary>
    /// This shares KEY_LAST_USE_DAY and KEY_COMBO_DAYS with DailyCoinReward, so calling both on
    /// the same login lets the first one consume the day; the second then sees days == 0.
    /// </summary>
    public int ComboDays()
    {
        //get last login day timer
        string lastUseGameDay = PlayerPrefs.GetString(KEY_LAST_USE_DAY,string.Empty);
        if (!lastUseGameDay.Equals(string.Empty))
        {
            Debug.Log(lastUseGameDay);
            DateTime last = DateTime.Parse(lastUseGameDay);
            DateTime today = DateTime.Now;
            TimeSpan diff = today.Subtract(last);
            int days = diff.Days;
            Debug.Log("DiFF:" + days);
            if (days == 0)
            {
                return 0;
            }
            else if (days == 1)
            {
                PlayerPrefs.SetString(KEY_LAST_USE_DAY,string.Empty + DateTime.Now);
                int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
                // This streak caps at five: a stored 4 is reset to 0 and 5 is returned, so the
                // next consecutive day returns 1 again; a stored 2 becomes 3 and returns 3.
                if (comboDays + 1 >= 5)
                {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, 0);
                    return 5;
                }
                else
                {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, comboDays + 1);

					
                    return comboDays + 1;
                }
            }
            else if (days > 1)
            {
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
                PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
                return 1;
            }
        }
        else
        {
            PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
            PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
            return 1;
        }
        // A negative gap lands here and returns 1 without writing anything.
        return 1;
    }
	
	
	
	private void AddTool(string toolName,int num)
	{
		// Shared by every BuyTool branch; adds num to the key's stored count.
		int count = PlayerPrefs.GetInt(toolName,0);
		if(count+num < int.MaxValue)
		{
			PlayerPrefs.SetInt(toolName,count+num);
		}
	}


    // 最高积分
    public void SetHighScore(ulong  score)
    {
		// Stored as text because PlayerPrefs holds only int, float and string, and a ulong does
		// not fit an int.
		PlayerPrefs.SetString(KEY_HIGH_SCORE,string.Empty+score);
    }
    public ulong  GetHighScore()
    {
		// No default is passed, so a missing key yields an empty string; Parse throws on that or
		// on non-numeric text, and the catch turns both cases into 0.
		string score =PlayerPrefs.GetString(KEY_HIGH_SCORE);
		try
		{
			return ulong.Parse(score);
		}
		catch(System.Exception)
		{
		
		}
		
		return 0;
    }
}
