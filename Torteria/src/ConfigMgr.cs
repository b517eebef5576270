/*
 * Loads three lists of mission names from the "config" text resource when the singleton wakes,
 * then offers reverse lookups from a name to its list position. Each line of the resource is
 * tab-separated. The first cell selects the list, and later cells carry "index:name" pairs that
 * are inserted at that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigMgr : Torteria.Singleton<ConfigMgr>
{
	public	string		resMissonInfo = "config";

	public List<string>	kyungMissionNames = new List<string>();

	public List<string>	poomMissionNames = new List<string>();

	public List<string>	meMissionNames = new List<string>();

	protected override void Awake ()
	{
		base.Awake();

		LoadLocalData();
	}

    private void LoadLocalData()
    {
        // If the resource is missing, ta is null and reading ta.text throws.
        TextAsset ta = Resources.Load<TextAsset>(resMissonInfo);
        // The text is split on newline only; the per-line Trim then removes a trailing carriage
        // return from CRLF files.
        string[] row = ta.text.Trim().Split("\n"[0]);

        for (int i = 0; i < row.Length; i++)
        {
            string[] col = row[i].Trim().Split("\t"[0]);
            if (col == null || col.Length < 1)
                continue;
            
            // Lines whose first cell is not one of the three tags are ignored.
            switch (col[0])
            {
                case "#경":

                    // The scan starts at the tag cell itself, which has no colon, splits into one
                    // part and is skipped by the length check.
                    for (int j = 0; j < col.Length; j++)
                    {
                        if (string.IsNullOrEmpty(col[j].Trim()))
                            continue;

                        string[] nameAry = col[j].Trim().Split(":"[0]);
                        if (nameAry == null || nameAry.Length != 2)
                            continue;

                        // Insert places the name at that position and shifts later entries up, so
                        // "0:A" then "0:B" gives [B, A]. An index above the current count throws
                        // ArgumentOutOfRangeException, so "1:B" before any entry throws; a
                        // non-numeric index throws FormatException.
                        this.kyungMissionNames.Insert(System.Convert.ToInt32(nameAry[0]), nameAry[1]);
                    }

                    break;

                case "#품":

                    for (int j = 0; j < col.Length; j++)
                    {
                        if (string.IsNullOrEmpty(col[j].Trim()))
                            continue;

                        string[] nameAry = col[j].Trim().Split(":"[0]);
                        if (nameAry == null || nameAry.Length != 2)
                            continue;

                        this.poomMissionNames.Insert(System.Convert.ToInt32(nameAry[0]), nameAry[1]);
                    }

                    break;

                case "#미":

                    for (int j = 0; j < col.Length; j++)
                    {
                        if (string.IsNullOrEmpty(col[j].Trim()))
                            continue;

                        string[] nameAry = col[j].Trim().Split(":"[0]);
                        if (nameAry == null || nameAry.Length != 2)
                            continue;

                        this.meMissionNames.Insert(System.Convert.ToInt32(nameAry[0]), nameAry[1]);
                    }

                    break;
            }
        }

        // Logs each loaded name with its list tag, in list order.
        for (int j = 0; j < this.kyungMissionNames.Count; j++)
        {
            Debug.Log("경:" + this.kyungMissionNames[j]);
        }

        for (int j = 0; j < this.poomMissionNames.Count; j++)
        {
            Debug.Log("품:" + this.poomMissionNames[j]);
        }

        for (int j = 0; j < this.meMissionNames.Count; j++)
        {
            Debug.Log("미:" + this.meMissionNames[j]);
        }
    }

	/// <summary>
	/// Linear search returning the first position holding str, or -1 when it is absent. The
	/// position matches the configured index when indices were given as 0, 1, 2 in order.
	/// </summary>
	public	int	KyungNameToIdx ( string str )
	{
		for( int i = 0; i < this.kyungMissionNames.Count; i++)
		{
			if(this.kyungMissionNames[i] == str)
				return i;
		}

		return -1;
	}
	
	/// <summary>
	/// Same search over poomMissionNames.
	/// </summary>
	public	int	PoomNameToIdx ( string str )
	{
		for( int i = 0; i < this.poomMissionNames.Count; i++)
		{
			if(this.poomMissionNames[i] == str)
				return i;
		}
		
		return -1;
	}

	/// <summary>
	/// Same search over meMissionNames.
	/// </summary>
	public	int	MeNameToIdx ( string str )
	{
		for( int i = 0; i < this.meMissionNames.Count; i++)
		{
			if(this.meMissionNames[i] == str)
				return i;
		}
		
		return -1;
	}
}
