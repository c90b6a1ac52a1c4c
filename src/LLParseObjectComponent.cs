/*
 * Acts as the Unity message target on a record's helper GameObject: each handler passes the reply
 * JSON string unchanged to the same-named method of its LLParseObject, and RequestCount tracks
 * replies still pending.
 */
using LitJson;
using UnityEngine;

public class LLParseObjectComponent : MonoBehaviour
{
    public LLParseObject ParseObject{ get; set; }
    public int RequestCount{ get; set; }

    //恢复查询的状态信息
    private void OnFetchComplete(string resultJSON)
    {
        ParseObject.OnFetchComplete(resultJSON);
    }
	//还查看对象数据 回传时调用
    private void OnFetchAllComplete(string resultJSON)
    {
        ParseObject.OnFetchAllComplete(resultJSON);
    }

	//写入状态信息
    private void OnSaveComplete(string resultJSON)
    {
        ParseObject.OnSaveComplete(resultJSON);
    }
	//删除
    public void OnDeleteComplete(string resultJSON)
    {
        ParseObject.OnDeleteComplete(resultJSON);
    }
}
