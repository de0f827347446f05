using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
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
        TextAsset textAsset = Resources.Load("Config/gamedata") as TextAsset;
        XMLParser xMLParser = new XMLParser();
        if (textAsset != null)
        {
            XMLNode xMLNode = xMLParser.Parse(textAsset.text);
            foreach (XMLNode xMLNode2 in xMLNode.GetNodeList("root>0>objectives>0>element"))
            {
                ObjectiveVO objectiveVO = new ObjectiveVO();
                objectiveVO.id = xMLNode2.GetValue("@id");
                objectiveVO.index = int.Parse(xMLNode2.GetValue("@index"));
                objectiveVO.type = int.Parse(xMLNode2.GetValue("@type"));
                objectiveVO.name = xMLNode2.GetValue("@name");
                objectiveVO.desc = xMLNode2.GetValue("@desc");
                objectiveVO.param = xMLNode2.GetValue("@param");
                objectiveList.Add(objectiveVO);
            }
            foreach (XMLNode xMLNode3 in xMLNode.GetNodeList("root>0>upgrades>0>element"))
            {
                UpgradeVO upgradeVO = new UpgradeVO();
                upgradeVO.id = xMLNode3.GetValue("@id");
                upgradeVO.icon = xMLNode3.GetValue("@icon");
                upgradeVO.desc = xMLNode3.GetValue("@desc");
                upgradeVO.maxdesc = xMLNode3.GetValue("@maxdesc");
                upgradeVO.maxLevel = int.Parse(xMLNode3.GetValue("@maxLevel"));
                upgradeList.Add(upgradeVO);
            }
            foreach (XMLNode xMLNode4 in xMLNode.GetNodeList("root>0>goods>0>element"))
            {
                GoodsVO goodsVO = new GoodsVO();
                goodsVO.id = xMLNode4.GetValue("@id");
                goodsVO.icon = xMLNode4.GetValue("@icon");
                goodsVO.desc = xMLNode4.GetValue("@desc");
                goodsVO.price = int.Parse(xMLNode4.GetValue("@price"));
                goodsVO.param = xMLNode4.GetValue("@param");
                goodsList.Add(goodsVO);
            }
            foreach (XMLNode xMLNode5 in xMLNode.GetNodeList("root>0>pay>0>element"))
            {
                PayVO payVO = new PayVO();
                payVO.id = xMLNode5.GetValue("@id");
                payVO.price = float.Parse(xMLNode5.GetValue("@price"));
                payVO.coin = int.Parse(xMLNode5.GetValue("@coin"));
                payList.Add(payVO);
            }
        }
        objectiveList.Sort((lhs, rhs) => ObjectiveSort((ObjectiveVO) lhs, (ObjectiveVO) rhs));
    }
    
    public virtual void MergePlayerData(PlayerData playerData)
    {
        foreach (ObjectiveVO objectiveVO in objectiveList)
        {
            foreach (string text in playerData.objectiveIdList)
            {
                if (objectiveVO.id.Equals(text))
                {
                    objectiveVO.isFinished = true;
                    break;
                }
            }
        }
        foreach (ObjectiveVO objectiveVO2 in objectiveList)
        {
            foreach (string text2 in playerData.newObjectiveIdList)
            {
                if (objectiveVO2.id.Equals(text2))
                {
                    objectiveVO2.isNew = true;
                    break;
                }
            }
        }
        foreach (UpgradeVO upgradeVO in upgradeList)
        {
            foreach (DictionaryEntry dictionaryEntry in playerData.upgradeMap)
            {
                if (upgradeVO.id.Equals(dictionaryEntry.Key))
                {
                    upgradeVO.level = int.Parse(dictionaryEntry.Value.ToString());
                    break;
                }
            }
        }
        foreach (GoodsVO goodsVO in goodsList)
        {
            foreach (DictionaryEntry dictionaryEntry2 in playerData.goodsMap)
            {
                if (goodsVO.id.Equals(dictionaryEntry2.Key))
                {
                    goodsVO.count = int.Parse(dictionaryEntry2.Value.ToString());
                    break;
                }
            }
        }
    }
    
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
        foreach (ObjectiveVO objectiveVO2 in objectiveList)
        {
            if (objectiveVO2.isNew)
            {
                playerData.newObjectiveIdList.Add(objectiveVO2.id);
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
