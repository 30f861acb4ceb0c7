/*
 * Stores the polygon collider paths for one sprite name. It copies them from and to a
 * PolygonCollider2D and writes them to JSON with each point as X and Y. GetColliderInfo keeps a
 * static cache keyed by sprite name, created on first use. Each entry is loaded through
 * Helper.ReadColliderInfoData on the first request for that name, or again when isForceReload is
 * set. Later calls return the same shared instance, so any change made to it is seen by every
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderInfo
{
    public string spriteName;

    public List<List<Vector2>> pathList;

    private static Dictionary<string, ColliderInfo> colliderInfoDict;

    public ColliderInfo()
    {
        pathList = new List<List<Vector2>>();
    }

    public void SetInfo(string spriteName, PolygonCollider2D polygonCollider)
    {
        this.spriteName = spriteName;

        SetPath(polygonCollider);
    }

    public void SetPath(PolygonCollider2D polygonCollider)
    {
        // The list is replaced, not appended to, so calling SetPath again does not mix old paths
        // with new ones.
        pathList = new List<List<Vector2>>();

        for (int i = 0; i < polygonCollider.pathCount; i++)
        {
            pathList.Add(new List<Vector2>());

            foreach (Vector2 p in polygonCollider.GetPath(i))
            {
                pathList[i].Add(p);
            }
        }
    }

    public void AssignToCollider(PolygonCollider2D polygonCollider)
    {
        // pathCount is set first, so SetPath(i) has a valid slot for each path and any extra old
        // paths on the collider are dropped.
        polygonCollider.pathCount = pathList.Count;

        for (int i = 0; i < pathList.Count; i++)
        {
            polygonCollider.SetPath(i, pathList[i].ToArray());
        }
    }

    public JSONObject ToJSON()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject pathListJson = new JSONObject(JSONObject.Type.OBJECT);

        json.AddField("SpriteName", spriteName);
        json.AddField("Path", pathListJson);

        foreach (List<Vector2> path in pathList)
        {
            JSONObject pathJson = new JSONObject(JSONObject.Type.ARRAY);

            foreach (Vector2 pos in path)
            {
                JSONObject p = new JSONObject(JSONObject.Type.ARRAY);

                p.AddField("X", pos.x);
                p.AddField("Y", pos.y);

                pathJson.Add(p);
            }

            pathListJson.Add(pathJson);
        }

        return json;
    }

    public static ColliderInfo Parse(JSONObject json)
    {
        ColliderInfo info = new ColliderInfo();

        info.spriteName = json.GetField("SpriteName").str;

        // i follows the path just added, so pathList[i] is always the inner list being filled.
        int i = 0;
        foreach(JSONObject pathJson in json.GetField("Path").list)
        {
            info.pathList.Add(new List<Vector2>());

            foreach(JSONObject p in pathJson.list)
            {
                info.pathList[i].Add(new Vector2(p.GetField("X").f, p.GetField("Y").f));
            }

            i++;
        }

        return info;
    }

    public static ColliderInfo GetColliderInfo(string spriteName, bool isForceReload = false)
    {
        if (colliderInfoDict == null)
        {
            colliderInfoDict = new Dictionary<string, ColliderInfo>();
        }

        // Loads only when the name is absent or a reload is forced; a forced reload overwrites the
        // entry instead of adding a duplicate key.
        if (!colliderInfoDict.ContainsKey(spriteName) || isForceReload)
        {
            if (!colliderInfoDict.ContainsKey(spriteName))
            {
                colliderInfoDict.Add(spriteName, Helper.ReadColliderInfoData(spriteName));
            }
            // データセット
            else
            {
                colliderInfoDict[spriteName] = Helper.ReadColliderInfoData(spriteName);
            }
            
        }

        return colliderInfoDict[spriteName];
    }
}
