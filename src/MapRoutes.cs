using UnityEngine;

/// <summary>
/// Схема пути для дракона и юнитов
/// </summary>
public class MapRoutes : MonoBehaviour
{
    /// <summary>
    /// Values match indices in the serialized list array. None (-1) is not a valid index for any
    /// accessor.
    /// </summary>
    public enum Location
    {
        None = -1, IslandWorld = 0,
        Battle0, Battle1, Battle2, Battle3, Battle4, Battle5, Battle6, Battle7, Battle8, Battle9,
        Battle10, Battle11, Battle12, Battle13, Battle14, Battle15, Battle16
    };
    public static Location currentSpace = Location.IslandWorld;

    /// <summary>
    /// The single instance is set in Awake. The static accessors throw if they are called before
    /// Awake or with no instance in the scene.
    /// </summary>
    private static MapRoutes use;   // Экземпляр объекта

    [SerializeField]
    private MotionMap[] list;       // Схема путей

    private void Awake()
    {
        // Each Awake overwrites the previous instance, so the last MapRoutes to wake is the one
        // used.
        use = this;

        if (list != null)
        {
            for (int i = 0, iLen = list.Length; i < iLen; i++)
            {
                // Null slots are skipped, and each map is initialised without updating positions.
                // Calls that index a null slot will throw.
                if (list[i] != null) { list[i].StartInit(false); }
            }
        }
    }

    /// <summary>
    /// Установить состояние точки 
    /// </summary>
    /// <param name="index"> Входящий идекс </param>
    /// <param name="Lock"> Состояние точки </param>
    public static void StatePoint(int index, bool Lock, Location space) { use.list[(int)space].listPoint[index].unLock = Lock; }

    /// <summary>
    /// Получить состояние точки
    /// </summary>
    public static bool LockStatePoint(int index, Location space) { return use.list[(int)space].listPoint[index].unLock; }

    /// <summary>
    /// Точка является видимой
    /// </summary>
    public static bool isVisiblePoint(int index, Location space) { return use.list[(int)space].listPoint[index].isVisible; }

    /// <summary>
    /// Получить позицию в схеме путей по индексу
    /// </summary>
    public static Vector3 Pos(int index, Location space) { return use.list[(int)space].Pos(index); }

    /// <summary>
    /// Длина пути
    /// </summary>
    public static float Length(int[] path, int start, Location space) { return use.list[(int)space].Length(path, start); }

    /// <summary>
    /// Путь индексов по балансу без указного конца
    /// </summary>
    public static int[] Path(int start, Location space) { return use.list[(int)space].Path(start); }

    /// <summary>
    /// Получить путь индексов по балансу
    /// </summary>
    public static int[] Path(int start, int end, Location space) { return use.list[(int)space].Path(start, end); }

    /// <summary>
    /// Получить путь позицией
    /// </summary>
    public static Vector3[] PathPosition(int start, int end, Location space) { return use.list[(int)space].PathPosition(start, end); }

    /// <summary>
    /// Получить путь позицией
    /// </summary>
    public static Vector3[] PathPosition(int[] pathIndex, Location space) { return use.list[(int)space].PathPosition(pathIndex); }

    /// <summary>
    /// Новая схема передвижений
    /// </summary>
    public static void SetMotionMap(Location space, MotionMap map, bool updatePos)
    {
        // A null map is ignored and the existing map for that location is kept.
        if (map != null)
        {
            map.StartInit(updatePos);
            // The map is initialised before it is stored, so a map that is in use has always been
            // initialised.
            use.list[(int)space] = map;
        }
    }

    /// <summary>
    /// Рандомный путь только на дозволенные пути
    /// </summary>
    public static int[] RandPath(Location space) { return use.list[(int)space].RandPath; }

    /// <summary>
    /// Получить список точек по индексу
    /// </summary>
    public static Vector3[] listPath(int start, int end, Location space) { return use.list[(int)space].listPath(start, end); }

    /// <summary>
    /// Разблокировать точку по имени
    /// </summary>
    public static void UnLock(string name, Location space) { if (!string.IsNullOrEmpty(name)) { use.list[(int)space].UnLock(name); } }

    /// <summary>
    /// Заблокировать точки:
    /// 3_Island
    /// 1_Island
    /// 8_Island
    /// 6_Island
    /// </summary>
    public static void LockUnLock(Location space)
    {
        // Despite the method name, this only locks the four fixed island points in that location.
        use.list[(int)space].Lock("3_Island");
        use.list[(int)space].Lock("1_Island");
        use.list[(int)space].Lock("8_Island");
        use.list[(int)space].Lock("6_Island");
    }

    /// <summary>
    /// Заблокировать точку по имени
    /// </summary>
    public static void Lock(string name, MapRoutes.Location space) { if (!string.IsNullOrEmpty(name)) { use.list[(int)space].Lock(name); } }
}
