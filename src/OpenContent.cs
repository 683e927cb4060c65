/*
 * Holds one openable content entry read from a data row: its number, its stage main and sub
 * numbers, and the key NewContentsOpen uses for status and display text.
 */
using System.Data;

public class OpenContent
{
    public enum ENUM_CONTENT_STATUS { ENABLE, OPENED, DISABLE}
    protected OpenContent() { }
    public OpenContent(DataRow data) { 
        ContentNo = (int)data["content_no"];
        StageMainNo = (int)data["stage_main_no"];
        StageSubNo = (int)data["stage_sub_no"];
        Key = (string)data["content_key"];
    }

    public int ContentNo { get; private set; }
    public int StageMainNo { get; private set; }
    public int StageSubNo { get; private set; }
    public string Key { get; private set; }
}
