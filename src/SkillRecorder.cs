/*
 * Holds per-character camera move and zoom scripts, loaded from a binary resource when the object
 * starts. The table maps a character number to lists of move and zoom entries. One character's
 * entry is copied into currentZoomMoveData, while UseCamAction_InGame places a character's moves
 * relative to a position and appends them to the caller's lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SkillRecorder : MonoSingleInstance<SkillRecorder>
{
    public int CharacterKey;

    public bool bUseSkillRecorder;

    public ZoomMoveData currentZoomMoveData = new ZoomMoveData();

    [Serializable]
    public class ZoomMoveData
    {
        public List<CameraMoveData> CameraMoveList = new List<CameraMoveData>();
        public List<CameraZoomData> CameraZoomList = new List<CameraZoomData>();

        public ZoomMoveData Clone()
        {
            // New lists are made, so adding or removing entries on the copy leaves the loaded
            // table's lists unchanged.
            ZoomMoveData returnVal = new ZoomMoveData();

            returnVal.CameraMoveList.AddRange(CameraMoveList);
            returnVal.CameraZoomList.AddRange(CameraZoomList);

            return returnVal;
        }
    }
    
    [SerializeField]
    private Dictionary<int, ZoomMoveData> charCameraData = new Dictionary<int, ZoomMoveData>();
    private float fTimeScail = 1f;

    public float FTimeScail {
        get {
            return fTimeScail;
        }

        set {
            fTimeScail = value;
        }
    }

    Vector3 vPosLast = new Vector3();

    public void OnClickDefault()
    {
        float posX = 0.5f;
        float posY = 0.5f;

        // Replaces the current script with one move entry and two zoom entries built from fixed
        // values; the loaded table is not touched.
        currentZoomMoveData = new ZoomMoveData();
        currentZoomMoveData.CameraMoveList.Add(new CameraMoveData(posX, posY, CameraMoveType.moveTo, CameraEaseType.easeOut, new Vector3(200f, 200f, 0)));

        currentZoomMoveData.CameraZoomList.Add(new CameraZoomData(1f, posX, posY, CameraZoomType.zoomTo, CameraEaseType.easeOut));
        currentZoomMoveData.CameraZoomList.Add(new CameraZoomData(1.3f, 1f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
    }
    void Start()
    {
        OnClickLoad();
    }

    internal void OnClickLoad()
    {
        BinaryFormatter bf = new BinaryFormatter();
        TextAsset binaryAsset = Resources.Load("Character/SkillRecorder") as TextAsset;
        using (System.IO.Stream stream = new System.IO.MemoryStream(binaryAsset.bytes))
        {
            // The whole table is replaced on each load; if CharacterKey has no entry,
            // currentZoomMoveData keeps its previous value.
            charCameraData = (Dictionary<int, ZoomMoveData>)bf.Deserialize(stream);
        }

        if (charCameraData.ContainsKey(CharacterKey))
        {
            currentZoomMoveData = charCameraData[CharacterKey];

            currentZoomMoveData = currentZoomMoveData.Clone();
        }
    }

    public bool UseCamAction_InGame(int charNo, List<CameraMoveData> cameraMoveList, List<CameraZoomData> cameraZoomList, float faceValue, Vector3 charPos)
    {
        if (charCameraData.ContainsKey(charNo) == false)
            return false;

        ZoomMoveData camData = charCameraData[charNo];

        foreach (var item in camData.CameraMoveList)
        {
            // Mirrors x by faceValue and offsets by the character: relative (2, 1, 0), faceValue
            // -1 and position (10, 0, 0) give (8, 1, 0). The stored entries themselves are
            // written, so each call overwrites the movePos left by the previous one.
            item.movePos = (new Vector3(item.relativePos.x * faceValue, item.relativePos.y, item.relativePos.z) + charPos);
            cameraMoveList.Add(item);
        }

        foreach (var item in camData.CameraZoomList)
        {
            cameraZoomList.Add(item);
        }

        return true;
    }

    static SimpleJSON.JSONClass jsNode = new SimpleJSON.JSONClass();
}
