/*
 * Supplies the card data for the composition book as two hard-coded sets of five entries. Each
 * entry carries an id, one or two sprite names and one or two text ids, and a flag naming the face
 * currently shown. GetFirstData gives one face per card. GetSecondDatas gives two, which is what a
 * card needs to be flipped, because the flip code reads index 0 for the fairy-tale face and index
 * 1 for the other. Both methods build fresh objects on every call, so changes to one returned list
 * do not reach later calls.
 */
using System.Collections.Generic;

namespace UI.CompositionBook
{
    public class CompositionInfo
    {
        /// <summary>
        /// Kept as a string copied from the table, such as "1" to "5", and never parsed as a number
        /// here.
        /// </summary>
        public string id;

        /// <summary>
        /// Index 0 is the fairy-tale face and index 1, when present, the other face; an item's
        /// image path is "Sprite/Icon/" plus the selected name.
        /// </summary>
        public List<string> spriteNameList = new List<string>();
        /// <summary>
        /// Filled in the same order as spriteNameList, so index 0 here pairs with sprite index 0.
        /// </summary>
        public List<string> detailTextIdList = new List<string>();

        /// <summary>
        /// Starts true, so a new card shows face 0; each flip toggles it before the sprite is
        /// reloaded.
        /// </summary>
        public bool isFairyTale = true;
        /// <summary>
        /// Builds five single-faced cards from an inline table of dictionaries, reading the keys
        /// "id", "spriteName" and "detailTextId". A missing key would throw KeyNotFoundException
        /// while the list is built.
        /// </summary>
        public static List<CompositionInfo> GetFirstData()
        {
            List<Dictionary<string, string>> temp = new List<Dictionary<string, string>>
            {
                new Dictionary<string, string>{
                    {"id","1" },
                    {"spriteName","composition-06" },
                    { "detailTextId","100002_game_23" }
                },
                new Dictionary<string, string>{
                    {"id","2" },
                    {"spriteName","composition-07" },
                    { "detailTextId","100002_game_24" }
                },
                new Dictionary<string, string>{
                    {"id","3" },
                    {"spriteName","composition-08" },
                    { "detailTextId","100002_game_25" }
                },
                new Dictionary<string, string>{
                    {"id","4" },
                    {"spriteName","composition-09" },
                    { "detailTextId","100002_game_26" }
                },
                new Dictionary<string, string>{
                    {"id","5" },
                    {"spriteName","composition-10" },
                    { "detailTextId","100002_game_27" }
                },
            };
            var list = new List<CompositionInfo>();
            // The loop keeps the table's order, so list[0] has id "1" and list[4] has id "5".
            for (int i = 0; i < temp.Count; i++)
            {
                var info = new CompositionInfo();
                var dic = temp[i];
                info.id = dic["id"];
                info.spriteNameList.Add(dic["spriteName"]);
                info.detailTextIdList.Add(dic["detailTextId"]);
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Builds five two-faced cards. In addition to the keys GetFirstData reads, it reads
        /// "spriteName2" and "detailTextId2" as the second face, so both lists end up with exactly
        /// two entries.
        /// </summary>
        public static List<CompositionInfo> GetSecondDatas()
        {
            List<Dictionary<string, string>> temp = new List<Dictionary<string, string>>
            {
                new Dictionary<string, string>
                {
                    {"id","1" },
                    {"spriteName","composition-01" },
                    { "detailTextId","100002_game_17" },
                    {"spriteName2","composition-01_1" },
                    {"detailTextId2","100002_game_30" }
                },
                 new Dictionary<string, string>
                {
                    {"id","2" },
                    {"spriteName","composition-02" },
                    {  "detailTextId","100002_game_18" },
                    {"spriteName2","composition-02_1" },
                    {"detailTextId2","100002_game_28" }
                },
                  new Dictionary<string, string>
                {
                    {"id","3" },
                    {"spriteName","composition-03" },
                    { "detailTextId","100002_game_19" },
                    {"spriteName2","composition-03_1" },
                    {"detailTextId2","100002_game_31" }
                },
                   new Dictionary<string, string>
                {
                    {"id","4" },
                    {"spriteName","composition-04" },
                    {  "detailTextId","100002_game_20" },
                    {"spriteName2","composition-04_1" },
                    {"detailTextId2","100002_game_32" }
                },
                    new Dictionary<string, string>
                {
                    {"id","5" },
                    {"spriteName","composition-05" },
                    { "detailTextId","100002_game_21" },
                    {"spriteName2","composition-05_1" },
                    {"detailTextId2","100002_game_29" }
                }
            };
            var list = new List<CompositionInfo>();
            for (int i = 0; i < temp.Count; i++)
            {
                var info = new CompositionInfo();
                var dic = temp[i];
                info.id = dic["id"];
                // The primary name must be added first: index 0 is the face used while isFairyTale
                // is true.
                info.spriteNameList.Add(dic["spriteName"]);
                info.spriteNameList.Add(dic["spriteName2"]);

                info.detailTextIdList.Add(dic["detailTextId"]);
                info.detailTextIdList.Add(dic["detailTextId2"]);
                list.Add(info);
            }
            return list;
        }
    }
}
