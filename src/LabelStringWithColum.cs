/*
 * In Awake, reads the table string named by StringColumn and formats it with iInts as its
 * arguments into the UILabel on the same object.
 */
using UnityEngine;

/// <summary>
/// String 테이블에서 가져온 문자열에 인자를 채워 넣음
/// </summary>
public class LabelStringWithColum : MonoBehaviour 
{
    public string StringColumn;
    public string[] iInts;

    public void Awake()
    {
        UILabel _Label = GetComponent<UILabel>();
        if (_Label != null)
        {
            string text = SingleInstance<StringManager>.Instance.getString(StringColumn);
            // With an empty argument array the label text is not changed at all.
            if(iInts.Length != 0)
                _Label.text = CommonNew.StrBuilder.AppendFormat(text,iInts).ToString();
        }
    }

}
