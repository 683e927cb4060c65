/*
 * Random box item whose possible rewards come from RandomBoxData, fetched by ItemParam in initDB.
 * RandomBoxData parses a box_data JSON array in which each entry holds item references plus a min
 * and max count. It keeps parallel lists, so index i of the item list matches index i of the count
 * list. Count, getReward and getRewardCount read those lists and return 0 or null before the data
 * is loaded.
 */
using System.Collections.Generic;
using System.Data;
using SimpleJSON;
using static CommonNew;

public class RandomBox : Item {

    #region InfoData

    public class RandomBoxData {
        List<Item> _RandomItemList;
        List<int[]> _RandomCountList;

        protected RandomBoxData() {
            _RandomItemList = new List<Item>();
            _RandomCountList = new List<int[]>();
        }

        public RandomBoxData(DataRow row) : this() {
            // Each entry looks like [[refs], min, max], where a ref is either an item number or a
            // two-number [from, to] range looked up in INFO_ITEM.
            JSONNode boxdataarr = JSONNode.Parse((string)row["box_data"]);
            for(int i = 0; i < boxdataarr.Count; ++i) {
                JSONNode boxdata = boxdataarr[i];
                JSONNode items = boxdata[0];
                int min = boxdata[1].AsInt;
                int max = boxdata[2].AsInt;

                Item item = null;
                // item is overwritten for each ref, so only the last item resolved in an entry is
                // kept. Example: refs [100, [200, 205]] keep the item made for the last row the
                // range query returns.
                for (int j = 0; j < items.Count; ++j) {
                    if(items[j].AsArray != null) {
                        // Array refs that do not have exactly two elements are ignored.
                        if (items[j].Count == 2) {
                            DataTable tempDBData = SingleInstance<DBManager>.Instance.ExecuteQuery((StrBuilder.AppendFormat("select item_no from INFO_ITEM where item_no >= {0} and item_no <= {1}", items[j][0].AsInt, items[j][1].AsInt)).ToString());
                            for (int k = 0; k < tempDBData.Rows.Count; ++k) {
                                DataRow tempData = tempDBData.Rows[k];
                                int itemNo = (int)tempData["item_no"];
                                item = SingleInstance<GameManager>.Instance.makeItem(itemNo);
                            }
                        }
                    } else {
                        item = SingleInstance<GameManager>.Instance.makeItem(items[j].AsInt);
                    }
                }
                // Entries that resolved no item are dropped together with their counts, which
                // keeps both lists aligned.
                if (item != null) {
                    _RandomItemList.Add(item);
                    _RandomCountList.Add(new int[2]);
                    _RandomCountList[_RandomCountList.Count - 1][0] = min;
                    _RandomCountList[_RandomCountList.Count - 1][1] = max;
                }
            }
        }

        public List<Item> RandomItemList{get{return _RandomItemList;}}
        public List<int[]> RandomCountList{get{return _RandomCountList;}}
    }

    #endregion

    RandomBoxData InfoData;

    public int Count {
        get {
            if (InfoData != null) {
                return InfoData.RandomItemList.Count;
            }
            return 0;
        }
    }

    public Item getReward (int Index) {
        if (InfoData != null) {
            // Index must be below Count, otherwise the List indexer throws
            // ArgumentOutOfRangeException.
            return InfoData.RandomItemList[Index];
        }
        return null;
    }

    public int[] getRewardCount (int Index) {
        if (InfoData != null) {
            return InfoData.RandomCountList[Index];
        }
        return null;
    }

    protected override void initDB() {
        base.initDB();
        InfoData = SingleInstance<ClientDataManager>.Instance.getRandomBoxData(ItemParam);
    }
}
