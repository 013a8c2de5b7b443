/*
 * Raises a set of tiles into place, where each childTile entry holds one tile's Transform,
 * Renderer and flags. In play mode, OnEnable resets the non-fixed tiles to startScale at startY
 * and starts one toScale coroutine per non-fixed tile, each delay growing by delayInterval. Each
 * coroutine grows and lifts its tile past endY by a random jump, then settles it at endY.
 * OnDisable and DeactivateTiles return tiles to the reset pose, and ActivateTiles snaps them all
 * to the final pose. The editor actions collect tiles tagged TileBattle and assign meshes and
 * mainPrefab's material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FlyTileIsland : MonoBehaviour
{
    public bool Show = true;

    [SerializeField]
    private GameObject mainPrefab;

    [SerializeField]
    private float endY;

    [SerializeField]
    private float startY = -7f;

    [SerializeField]
    private float startScale = 0.2f;

    [SerializeField]
    private float endScale = 1.2f;

    [SerializeField]
    private float timeProcess = 1.5f;

    [SerializeField]
    private float delayInterval = 0.075f;


    [SerializeField]
    private float delayAfJump = 0.05f;

    [SerializeField]
    private float timereturnAfJump = 0.25f;

    [SerializeField]
    private float minJump = 0.05f;

    [SerializeField]
    private float maxJump = 0.2f;

    [SerializeField]
    private Mesh[] listInitTileMesh;

    public enum typeMesh
    {
        FirstMesh,
        SecondMesh,
        ThirdMesh
    }

    /// <summary>
    /// Serialized so each tile's flags can be edited in the inspector. fix keeps a tile out of the
    /// reset, the deactivation and the rise animation, while meshrand and currentMesh steer
    /// InitTile.
    /// </summary>
    [Serializable]
    public class infoTileStruct
    {
        [HideInInspector]
        public Renderer rend;

        [HideInInspector]
        public Transform trans;

        [HideInInspector]
        public Vector3 pos;

        public int currentIndex;

        public bool fix;

        public bool meshrand = true;

        public typeMesh currentMesh = typeMesh.SecondMesh;

        public infoTileStruct()
        {
           
        }

        /// <summary>
        /// Stores the world position in pos, whereas CollectTile stores the local position.
        /// </summary>
        public infoTileStruct(GameObject buf)
        {
            pos = buf.transform.position;
            trans = buf.transform;
            rend = trans.renderer;
        }

        public bool isNull
        {
            get { return rend == null || trans == null; }
        }

    }


    [SerializeField]
    private infoTileStruct[] childTile;

    /// <summary>
    /// Each read rebuilds childTile through CollectTile, replacing every entry and with it any
    /// flags set in the inspector. A null write is ignored.
    /// </summary>
    public infoTileStruct[] tilesList
    {
        get 
        {
            CollectTile();
            return childTile;
        }
        set
        {
            if (value != null)
            {
                childTile = null;
                childTile = value;
            }
        }
    }

    /// <summary>
    /// Any assignment, true or false, triggers the reset. It hides every non-null, non-fixed tile
    /// and puts it at startY and startScale, keeping its x and z.
    /// </summary>
    private bool resetdataTile
    {
        set
        {
            int len = childTile != null ? childTile.Length : 0;
            for (int i = 0; i < len; i++)
            {
                if (!childTile[i].isNull && !childTile[i].fix)
                {
                    childTile[i].rend.enabled = false;
                    Vector3 bufRestPos = childTile[i].trans.localPosition;
                    childTile[i].trans.localPosition = new Vector3(bufRestPos.x, startY, bufRestPos.z);
                    childTile[i].trans.localScale = new Vector3(startScale, startScale, startScale);
                }
            }
        }
    }

   
    /// <summary>
    /// First lerps a uniform scale from the tile's current x scale to end, and its height to
    /// endYPos plus a random minJump to maxJump overshoot, over time seconds. After delayAfJump it
    /// drops back to endYPos over timereturnAfJump. With the defaults a tile peaks 0.05 to 0.2
    /// above endY and settles about 0.3 s later.
    /// </summary>
    IEnumerator toScale(float end, float time, infoTileStruct tile, float delay, float endYPos)
    {
        yield return new WaitForSeconds(delay);
        tile.rend.enabled = true;
        Vector3 buf = tile.trans.localScale;
        float t = 0;
        float rate = 1f / time;
        float start = buf.x;
        Vector3 bufpos = tile.trans.localPosition;
        float startposY = bufpos.y;
        float fixendY = endYPos;
        endYPos += UnityEngine.Random.Range(minJump, maxJump);
        while (t < 1f)
        {
            t += Time.smoothDeltaTime * rate;
            buf.x = Mathf.Lerp(start, end, t);
            buf.y = buf.z = buf.x;
            tile.trans.localScale = buf;
            bufpos.y = Mathf.Lerp(startposY, endYPos, t);
            tile.trans.localPosition = bufpos;
            // Snaps to the exact target once t passes 0.9999, so the last frame shows the end
            // values even when t stops just short of 1.
            if (t > 0.9999f)
            {
                t = 1f;
                buf.x = buf.y = buf.z = end;
                tile.trans.localScale = buf;
                bufpos.y = endYPos;
                tile.trans.localPosition = bufpos;
            }
            yield return null;
        }
        t = 0f;
        rate = 1f / timereturnAfJump;
        yield return new WaitForSeconds(delayAfJump);
        while (t < 1f)
        {
            t += Time.smoothDeltaTime * rate;
            bufpos.y = Mathf.Lerp(endYPos, fixendY, t);
            tile.trans.localPosition = bufpos;
            if (t > 0.9999f)
            {
                t = 1f;
                bufpos.y = fixendY;
                tile.trans.localPosition = bufpos;
            }
            yield return null;
        }
    }

    void OnEnable()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        // Delays stack per animated tile: 0.075 s, 0.15 s, 0.225 s and so on with the default
        // interval; fixed tiles add no delay.
        float timedelay = delayInterval;
        int length = childTile != null ? childTile.Length : 0;
        if (length > 0)
        {
            // Only the first entry is checked; when it already sits at startScale and startY, no
            // tile is reset.
            if (!Mathf.Approximately(childTile[0].trans.localScale.x, startScale) ||
                !Mathf.Approximately(childTile[0].trans.localPosition.y, startY))
            {
                resetdataTile = true;
            }
        }
        for (int i = 0; i < length; i++)
        {
            if (!childTile[i].fix)
            {
                // Each tile gets a random duration between 65% and 100% of timeProcess, 0.975 to
                // 1.5 s by default.
                StartCoroutine(toScale(endScale,
                    UnityEngine.Random.Range(timeProcess * 0.65f, timeProcess),
                      childTile[i], timedelay, endY));
                timedelay += delayInterval;
            }
            
        }
        Show = true;
    }

    void OnDisable()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        resetdataTile = true;

        Show = false;
    }

    /// <summary>
    /// A meshrand tile gets a random mesh and a mirrored x scale with even odds, so repeated runs
    /// keep changing the sign. Other tiles get the mesh at currentMesh's index, assigned only when
    /// the names differ. Every tile then gets mainPrefab's shared material. A failure on one tile
    /// is logged and the loop goes on.
    /// </summary>
    [ContextMenu("Обновить меши с учетом указаний")]
    public void InitTile()
    {
        int numberElement = childTile != null ? childTile.Length : 0;
        Material mainMaterial = mainPrefab.renderer.sharedMaterial;
        for (int i = 0; i < numberElement; i++)
        {
            try
            {
                MeshFilter bufMeshFilter = childTile[i].trans.GetComponent<MeshFilter>();
                if (childTile[i].meshrand)
                {
                    bufMeshFilter.sharedMesh = listInitTileMesh[UnityEngine.Random.Range(0, listInitTileMesh.Length)];
                    Vector3 bufscale = bufMeshFilter.transform.localScale;
                    bufscale.x = (UnityEngine.Random.Range(0, 2) % 2 == 0) ? -bufscale.x : bufscale.x;
                    bufMeshFilter.transform.localScale = bufscale;
                }
                else if (bufMeshFilter.sharedMesh.name != listInitTileMesh[(int)childTile[i].currentMesh].name)
                {
                    bufMeshFilter.sharedMesh = listInitTileMesh[(int)childTile[i].currentMesh];
                }                   
                childTile[i].rend.sharedMaterial = mainMaterial;
            }
            catch
            {
                Debug.LogWarning("Проблемы при обновлении меша: " + i);
            }
        }
            
    }

    /// <summary>
    /// Gives every tile mainPrefab's mesh and shared material, ignoring meshrand, currentMesh and
    /// fix.
    /// </summary>
    [ContextMenu("Обновить фильтр и материал на тайлах из указанного префаба")]
    private void UpdateTileFilter()
    {
        int numberElement = childTile != null ? childTile.Length : 0;
        Material mainMaterial = mainPrefab.renderer.sharedMaterial;
        Mesh mainMesh = mainPrefab.GetComponent<MeshFilter>().sharedMesh;
        for (int i = 0; i < numberElement; i++)
        {
            childTile[i].rend.sharedMaterial = mainMaterial;
            childTile[i].trans.GetComponent<MeshFilter>().mesh = mainMesh;
        }
    }

    /// <summary>
    /// Puts every tile, fixed ones included, at endScale and endY and turns it on; a failing entry
    /// is logged and skipped.
    /// </summary>
    [ContextMenu(" Активировать островки")]
    public void ActivateTiles()
    {
        gameObject.active = true;
        int length = childTile != null ? childTile.Length : 0;
        for (int i = 0; i < length; i++)
        {
            try
            {
                Vector3 bufrest = new Vector3(endScale, endScale, endScale);
                childTile[i].trans.localScale = bufrest;

                Vector3 bufpos = childTile[i].trans.localPosition;
                bufpos.y = endY;
                childTile[i].trans.localPosition = bufpos;
                childTile[i].trans.gameObject.active = true;
                childTile[i].rend.enabled = true;
            }
            catch
            {
                Debug.Log("При активации тайлов обнаружена нулевая ссылка по индексу: " + i);
            }
        }  
      

        Show = true;
    }


    /// <summary>
    /// Turning this GameObject off also triggers OnDisable, which in play mode runs the reset
    /// again. Fixed tiles keep their own active flag but are hidden along with the parent.
    /// </summary>
    [ContextMenu("Отключить островки")]
    public void DeactivateTiles()
    {
        resetdataTile = true;
        gameObject.active = false;

        int length = childTile != null ? childTile.Length : 0;
        for (int i = 0; i < length; i++)
        {   
            if (!childTile[i].isNull && !childTile[i].fix)
            {
                childTile[i].trans.gameObject.active = false;
            }
        }
        Show = false;
    }

    /// <summary>
    /// Sort order for tiles: nulls first, otherwise ascending by the numbers myTools.IntParse
    /// returns for the names.
    /// </summary>
    public static int Comparer(GameObject atr, GameObject brt)
    {
        return Comparer(atr.transform, brt.transform);
    }

    static int Comparer(Transform a, Transform b)
    {
        if (a == null)
        {
            if (b == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (b == null)
            {
                return 1;
            }
            else
            {
                int av = myTools.IntParse(a.name);
                int bv = myTools.IntParse(b.name);
                return av - bv;
            }
        }
    }

    [ContextMenu("Собрать иформацию  о тайлах")]
    public void CollectTile()
    {
        
        // Includes inactive children, and this object itself if it carries the tag.
        Transform[] tileparent = transform.GetComponentsInChildren<Transform>(true);
        Transform[] tile = null;
        if (tileparent != null)
        {
            List<Transform> bufList = new List<Transform>();
            foreach (Transform tl in tileparent)
            {
                if (tl.gameObject.tag.Equals("TileBattle"))
                {    
                    bufList.Add(tl);
                }
            }

            // After sorting, tiles are renamed 1 to n. Names 3, 10 and 7 sort to 3, 7, 10 and
            // become 1, 2 and 3, which keeps the same order on later runs.
            bufList.Sort(Comparer);
            tile = bufList.ToArray();
        }

        int length = tile != null ? tile.Length : 0;
        childTile = new infoTileStruct[length];
        for (int i = 0; i < length; i++)
        {
            try
            {
                childTile[i] = new infoTileStruct();
                tile[i].name = (i + 1).ToString();
                Transform bufTrans = tile[i];
                // Every collected tile starts fixed, so OnEnable animates none of them until fix
                // is cleared in the inspector.
                childTile[i].fix = true;
                childTile[i].trans = bufTrans;
                childTile[i].rend = childTile[i].trans.renderer;
                childTile[i].pos = childTile[i].trans.localPosition;
                childTile[i].currentIndex = i+1;
            }
            catch 
            {
                Debug.LogWarning("при сборе инфы о тайлах возникли проблемы " + i); 
            }
        }
    }
}
