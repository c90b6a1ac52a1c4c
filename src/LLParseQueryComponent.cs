/*
 * Acts as a Unity message target that passes a query reply's JSON string to its LLParseQuery,
 * counting pending requests.
 */
using LitJson;
using UnityEngine;

public class LLParseQueryComponent : MonoBehaviour
{
    public LLParseQuery ParseQuery{ get; set; }

    public int RequestCount{ get; set; }

    //恢复查询的结果信息 返回到请求这里
    private void OnRequestComplete(string resultJSON)
    {
        ParseQuery.OnRequestComplete(resultJSON);
    }
}
