/*
 * Loads game configuration from the XML resource "Config/gamedata" into four lists of value
 * objects (objectives, upgrades, goods and pay options) held on one lazily created shared
 * instance. Parse builds fresh objects, MergePlayerData copies saved progress onto them, and
 * GenPlayerData turns their current state back into a new PlayerData. Parse clears every list
 * first, so it must run before MergePlayerData; calling it afterwards drops merged levels, counts
 * and flags. Lookups by id scan the lists one entry at a time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DataParser
{
    [NonSerialized]
    private static DataParser instance;

    public Array objectiveList;
    public Array upgradeList;
    public Array goodsList;
    public Array payList;
    
    public DataParser()
    {
        objectiveList = new Array();
        upgradeList = new Array();
        goodsList = new Array();
        payList = new Array();
    }
    
    /// <summary>
    /// Creates the shared instance on the first call and returns that same one afterwards. The
    /// constructor is public, so separate instances can still be made.
    /// </summary>
    public static DataParser Instance()
    {
        if (instance == null)
        {
            instance = new DataParser();
        }
        return instance;
    }
    
    public virtual void Parse()
    {
        objectiveList.Clear();
        upgradeList.Clear();
        goodsList.Clear();
        payList.Clear();
        // If the resource is missing, every list stays empty and no error is reported.
        TextAsset textAsset = Resources.Load("Config/gamedata") as TextAsset;
        XMLParser xmlParser = new XMLParser();
        if (textAsset != null)
        {
            XMLNode xmlNode = xmlParser.Parse(textAsset.text);
            // Attribute text goes straight into int.Parse or float.Parse, so a non-numeric value
            // throws and aborts Parse with the lists only partly filled.
            foreach (XMLNode node in xmlNode.GetNodeList("root>0>objectives>0>element"))
            {
                ObjectiveVO objectiveVO = new ObjectiveVO();
                objectiveVO.id = node.GetValue("@id");
                objectiveVO.index = int.Parse(node.GetValue("@index"));
                objectiveVO.type = int.Parse(node.GetValue("@type"));
                objectiveVO.name = node.GetValue("@name");
                objectiveVO.desc = node.GetValue("@desc");
                objectiveVO.param = node.GetValue("@param");
                objectiveList.Add(objectiveVO);
            }
            foreach (XMLNode node in xmlNode.GetNodeList("root>0>upgrades>0>element"))
            {
                UpgradeVO upgradeVO = new UpgradeVO();
                upgradeVO.id = node.GetValue("@id");
                upgradeVO.icon = node.GetValue("@icon");
                upgradeVO.desc = node.GetValue("@desc");
                upgradeVO.maxdesc = node.GetValue("@maxdesc");
                upgradeVO.maxLevel = int.Parse(node.GetValue("@maxLevel"));
                upgradeList.Add(upgradeVO);
            }
            foreach (XMLNode node in xmlNode.GetNodeList("root>0>goods>0>element"))
            {
                GoodsVO goodsVO = new GoodsVO();
                goodsVO.id = node.GetValue("@id");
                goodsVO.icon = node.GetValue("@icon");
                goodsVO.desc = node.GetValue("@desc");
                // The goods price is read with int.Parse although the field is a float, so the
                // attribute must be a whole number.
                goodsVO.price = int.Parse(node.GetValue("@price"));
                goodsVO.param = node.GetValue("@param");
                goodsList.Add(goodsVO);
            }
            foreach (XMLNode node in xmlNode.GetNodeList("root>0>pay>0>element"))
            {
                PayVO payVO = new PayVO();
                payVO.id = node.GetValue("@id");
                payVO.price = float.Parse(node.GetValue("@price"));
                payVO.coin = int.Parse(node.GetValue("@coin"));
                payList.Add(payVO);
            }
        }
        // Orders objectives by ascending index through ObjectiveSort; for example, indices 3, 1, 2
        // end up as 1, 2, 3.
        objectiveList.Sort((lhs, rhs) => ObjectiveSort((ObjectiveVO) lhs, (ObjectiveVO) rhs));
    }
    
    /// <summary>
    /// Matches saved ids against config ids with nested loops and stops at the first match for each
    /// entry. Entries with no saved match keep their current values.
    /// </summary>
    public virtual void MergePlayerData(PlayerData playerData)
    {
        foreach (ObjectiveVO objectiveVO in objectiveList)
        {
            foreach (string objectiveId in playerData.objectiveIdList)
            {
                if (objectiveVO.id.Equals(objectiveId))
                {
                    objectiveVO.isFinished = true;
                    break;
                }
            }
        }
        foreach (ObjectiveVO objectiveVO in objectiveList)
        {
            foreach (string objectiveId in playerData.newObjectiveIdList)
            {
                if (objectiveVO.id.Equals(objectiveId))
                {
                    objectiveVO.isNew = true;
                    break;
                }
            }
        }
        foreach (UpgradeVO upgradeVO in upgradeList)
        {
            foreach (DictionaryEntry dictionaryEntry in playerData.upgradeMap)
            {
                // string.Equals(object) is true only when the key is a string with the same
                // characters.
                if (upgradeVO.id.Equals(dictionaryEntry.Key))
                {
                    // The value is turned into text and parsed again, so any stored type works if
                    // its string form is a whole number; the ints written by GenPlayerData
                    // qualify.
                    upgradeVO.level = int.Parse(dictionaryEntry.Value.ToString());
                    break;
                }
            }
        }
        foreach (GoodsVO goodsVO in goodsList)
        {
            foreach (DictionaryEntry dictionaryEntry in playerData.goodsMap)
            {
                if (goodsVO.id.Equals(dictionaryEntry.Key))
                {
                    goodsVO.count = int.Parse(dictionaryEntry.Value.ToString());
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Only finished and new objective ids are listed, while every upgrade and goods entry is
    /// written with its level or count, zero included.
    /// </summary>
    public virtual PlayerData GenPlayerData()
    {
        PlayerData playerData = new PlayerData();
        foreach (ObjectiveVO objectiveVO in objectiveList)
        {
            if (objectiveVO.isFinished)
            {
                playerData.objectiveIdList.Add(objectiveVO.id);
            }
        }
        foreach (ObjectiveVO objectiveVO in objectiveList)
        {
            if (objectiveVO.isNew)
            {
                playerData.newObjectiveIdList.Add(objectiveVO.id);
            }
        }
        foreach (UpgradeVO upgradeVO in upgradeList)
        {
            playerData.upgradeMap.Add(upgradeVO.id, upgradeVO.level);
        }
        foreach (GoodsVO goodsVO in goodsList)
        {
            playerData.goodsMap.Add(goodsVO.id, goodsVO.count);
        }
        return playerData;
    }
    
    /// <summary>
    /// Returns the first upgrade whose id matches; otherwise it logs an error and returns null, so
    /// callers must check for null.
    /// </summary>
    public virtual UpgradeVO GetUpgradeVO(string id)
    {
        foreach (UpgradeVO upgradeVO in upgradeList)
        {
            if (upgradeVO.id.Equals(id))
            {
                return upgradeVO;
            }
        }
        Debug.LogError("can't find upgrade id:" + id);
        return null;
    }
    
    public virtual GoodsVO GetGoodsVO(string id)
    {
        foreach (GoodsVO goodsVO in goodsList)
        {
            if (goodsVO.id.Equals(id))
            {
                return goodsVO;
            }
        }
        Debug.LogError("can't find goods id:" + id);
        return null;
    }
    
    /// <summary>
    /// Compares only the index; objectives with equal indices compare as 0, so their relative order
    /// is left to the sort.
    /// </summary>
    private int ObjectiveSort(ObjectiveVO objective1, ObjectiveVO objective2)
    {
        int result = 0;
        if (objective1.index > objective2.index)
        {
            result = 1;
        }
        else
        {
            if (objective1.index < objective2.index)
            {
                result = -1;
            }
        }
        return result;
    }
}
