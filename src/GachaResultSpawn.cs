/*
 * Parses the JSON response text set in the Inspector as a gacha execution result and hands it to
 * the Gacha scene. onSpawnGachaResult stores the result body and a fixed auto-sell setting on the
 * GachaData component, then loads the scene.
 */
using UnityEngine;
using game.common;
using LitJson;

public class GachaResultSpawn : MonoBehaviour
{
    [SerializeField,Multiline] private string dummyExecuteGachaResponse;
    [SerializeField]private GameObject gachaDataObject;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    public void onSpawnGachaResult()
    {
        var json = JsonMapper.ToObject<decopriBaseApi.responseBaseStruct<gachaApi._executeGachaResponseBody>>(dummyExecuteGachaResponse);
        gachaDataObject.GetComponent<GachaData>().gachaResult = json.result.body;
        gachaDataObject.GetComponent<GachaData>().autoSellSetting = new gachaApi.AutoSellSetting() {
            normal = true, rare = true ,sRare = false, pointSetup = true, pointLimit = 0
        };
        // Without this, the scene load would destroy the GachaData object and the Gacha scene
        // could not find the result.
        DontDestroyOnLoad(gachaDataObject);
        Application.LoadLevel("Gacha");
    }
}
