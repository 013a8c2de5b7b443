/*
 * Scene component that, in Awake, hands its inspector-assigned units, islands, stones and fog
 * revealers to the static IslandWorld and FogOfWar. It also turns the stones into a
 * comma-separated save string and back. The nested Teleport wraps one extra teleport object.
 * InitiateData finds its parts and hides them, and Activate then shows or hides them together with
 * its collider.
 */
using System;
using UnityEngine;

public class IslandsData : MonoBehaviour
{
    [Serializable]
    public class Teleport
    {
        public GameObject Current;
        [SerializeField]
        private Transform ToBattle = null;
        [SerializeField]
        private Renderer[] Swords = null;
        [SerializeField]
        private Collider cachedCollider = null;
        [SerializeField]
        private ParticleSystem Effect = null;
        [SerializeField]
        private FogOfWarRevealer Revealer = null;
        public void Delete()
        {
            if (!Current) return;
            Destroy(Current);
        }
        public Vector3 Position
        {
            get
            {
                return Current != null ? Current.transform.position : Vector3.zero;
            }
        }
        public void InitiateData()
        {
            if (!Current) return;
            Transform curT = Current.transform;
            // Replaces whatever the inspector assigned. The collider comes from Current, and the
            // swords are the renderers of "Box01" and "Box02" under the "To_battle" child. All of
            // them stay hidden until Activate turns them on.
            cachedCollider = curT.collider;
            cachedCollider.enabled = false;

            Swords = new Renderer[2];
            Transform Bask = curT.transform.FindChild("To_battle");
            ToBattle = Bask;
            Swords[0] = Bask.FindChild("Box01").GetComponent<Renderer>();
            Swords[1] = Bask.FindChild("Box02").GetComponent<Renderer>();

            Swords[0].enabled = false;
            Swords[1].enabled = false;
        }
        public bool Activate
        {
            get
            {
                // Reports the collider state, or false when no collider is set.
                return cachedCollider != null ? cachedCollider.enabled : false;
            }
            set
            {
                // Swords and cachedCollider must already be filled, by InitiateData or the
                // inspector, before this setter runs.
                Swords[0].enabled = value;
                Swords[1].enabled = value;
                cachedCollider.enabled = value;
                if (value) 
                {
                    // Every assignment of true adds one more cursor under ToBattle.
                    AddArrowCursor();
                }
                // The revealer is refreshed and switched to dynamic mode on any assignment, true
                // or false.
                if (Revealer != null)
                {
                    Revealer.InitialReveal();
                    Revealer.DynamicMode = true;
                }
            }
        }

        void AddArrowCursor()
        {
            // The clone is created far below the scene, then parented under ToBattle and placed in
            // local space. StartInit receives that same local position and a second local point.
            Transform m = cEffects.Clone(4, new Vector3(0, -1000, 0)).transform;
            m.parent = ToBattle;
            m.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            m.localEulerAngles = new Vector3(-50, -60, 55);
            m.localPosition = new Vector3(-1.114142f, 0.5929754f, 0.27015f);
            m.GetComponent<ArrowHelp>().StartInit(new Vector3(-1.114142f, 0.5929754f, 0.27015f), new Vector3(-0.811859f, 0.1769976f, 0.09562792f));
            m.name = "ArrowCursor";
        }
    }

    public Renderer IconFace = null;
    public Teleport AdditionalTeleport = null;
    public GameObject Sail = null;
    public GameObject SailOld = null;
    public GameObject RepairSail = null;
    public GameObject ToTravel = null;
    public GameObject RepairBridge = null;
    public GameObject Bridge = null;
    public GameObject AttentionMushroom = null;
    public efRotate Fan = null;
    public Renderer Octopus = null;
    public GameObject OctopusBody = null;
    public ParticleSystem FXSail = null;

    [SerializeField]
    UnitMan[] units = null;
    [SerializeField]
    Island[] islands = null;
    [SerializeField]
    Collider[] stones = null;
    [SerializeField]
    FogOfWarRevealer[] revealers = null;
    [SerializeField]
    IslandsData _use = null;

    /// <summary>
    /// Editor context-menu action: for every island, turns its teleport off and shows its
    /// connector.
    /// </summary>
    [ContextMenu("Включить все коннекторы")]
    void TestDebug()
    {
        for (int i = 0; i < islands.Length; i++)
        {
            islands[i].ActivateTeleport = false;
            islands[i].ShowConnector = true;
        }
    }

    public string[] ApplySaveStones
    {
        set
        {
            // A value whose length differs from the stone count is ignored. Each "0" entry
            // destroys that stone's parent object. Once that destruction has happened, SaveStones
            // writes "0" for the stone again through Unity's destroyed-object null check.
            if (value != null && value.Length == stones.Length)
            {
                int length = stones.Length;
                for (int i = 0; i < length; i++)
                    if (value[i].Equals("0")) Destroy(stones[i].transform.parent.gameObject);
            }
        }
    }
    public string SaveStones
    {
        get
        {
            // Writes "1" for each stone still alive and "0" for each destroyed one, with no
            // trailing comma: three stones with the second gone give "1,0,1".
            int length = stones.Length - 1;
            string save = string.Empty;
            string v = string.Empty;
            for (int i = 0; i < length; i++)
            {
                v = stones[i] != null ? "1" : "0";
                save += v + ",";
            }
            v = stones[length] != null ? "1" : "0";
            save += v;
            return save;
        }
    }

    void Awake()
    {
        // Registers the serialized _use reference, which need not be this component, as
        // IslandWorld.data. The revealer array is replaced outright.
        IslandWorld.data = _use;
        IslandWorld.ApplyData(units, islands, stones);
        FogOfWar.revealers = null;
        FogOfWar.revealers = revealers;
    }
}
