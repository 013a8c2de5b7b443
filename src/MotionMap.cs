/*
 * Holds a graph of map points and finds routes between them. PathFindA copies each point's
 * neighbor list into mNode records and runs a Dijkstra-style search limited to two seconds of real
 * time. It returns indices from end back to start, and the Path, RandPath and PathPosition
 * wrappers reverse them into start-to-end order. A point whose unLock is true is blocked, and
 * unlockIndex lists the open points that supply random endpoints. SetNewPoint keeps two static
 * selections, current and last, which Connect links in both directions.
 */
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

public class MotionMap : MonoBehaviour
{
	public int countPoint;
	public InfoPointMap[] listPoint;
	public static PointMotionMap lastSelect;
	public static PointMotionMap currentSelect;
	
	private Stopwatch stopWatch;
	
	[SerializeField]
	private List<int> unlockIndex = new List<int>();
	/// <summary>
	/// Real-time limit in seconds for one PathFindA call.
	/// </summary>
	private float timeMaxFindPath = 2f;
	
	[ContextMenu("Обновить позиции точек хотьбы")]
	void UpdatePos()
	{
		// Context-menu action: stores each marker's world position in pos, then destroys the
		// marker object, so the markers are gone afterwards.
		for(int i = 0; i < countPoint; i++)
		{
			listPoint[i].pos = listPoint[i].transformPoint.position;
			DestroyImmediate(listPoint[i].transformPoint.gameObject);
		} 
	}
	
	//Инициализация
	public void StartInit(bool updatePos)
	{
		// countPoint limits the loops over listPoint, except in CloneNodes, which uses
		// listPoint.Length.
		countPoint = listPoint != null ? listPoint.Length : 0;
		if(updatePos)
		{
		}
	}
	
	[ContextMenu("Получить ссылки на трансформ точек")]
	void GetTransformPoints()
	{
		for(int i = 0; i < countPoint; i++)
			listPoint[i].transformPoint = transform.FindChild("" + i);
	}
	
	public void UpdateListUnLockIndex()
	{
		// Rebuilds the open list from scratch with every point whose unLock is false.
		unlockIndex = null;
		unlockIndex = new List<int>();
		countPoint = listPoint != null ? listPoint.Length : 0;
		
		for( int i = 0; i < countPoint; i++)
		{
			if(!listPoint[i].unLock)
			{
				unlockIndex.Add(i);
			}
		}
		
		StartInit(false);
	}
	
	public void Lock()
	{
		// Blocks every point in the open list, then empties the list.
		int count = unlockIndex.Count;
		for(int i = 0; i < count; i++)
		{
			listPoint[unlockIndex[i]].unLock = true;
		}
		
		unlockIndex = new List<int>();
	}
	
	public void UnLock(string nameIsland)
	{
		for( int i = 0; i < countPoint; i++)
		{
			if(listPoint[i].nameIsland.Equals(nameIsland))
			{
				listPoint[i].unLock = false;
				unlockIndex.Add(i);
			}
		}
	}
	
	public void Lock(string nameIsland)
	{
		for( int i = 0; i < countPoint; i++)
		{
			if(listPoint[i].nameIsland.Equals(nameIsland))
			{
				listPoint[i].unLock = true;
				// Remove drops only one occurrence of the index.
				unlockIndex.Remove(i);
			}
		}
	}
	
	public static int containsName(string nam)
	{
		// Returns 0 when the name matches the current selection, 1 when it matches the previous
		// one, and -1 otherwise.
		int indx = -1;
		indx = currentSelect != null && currentSelect.name.Equals(nam) ? 0 : -1;
		if(indx < 0)
			indx = lastSelect != null && lastSelect.name.Equals(nam) ? 1 : -1;
		return indx;			
	}
	
	public static PointMotionMap SetNewPoint
	{
		set
		{
			if(value != null)
			{
				int indx = containsName(value.name);
				
				// Picking an already selected point deselects it. If it was current, the previous
				// selection takes its place; if it was the previous one, that slot is cleared.
				// Either way the deselected point shrinks to 0.35. A new point grows to 0.7, the
				// older selection shrinks, and the selections shift so the new point becomes
				// current.
				if(indx > -1)
				{
					if(indx == 0)
					{
						currentSelect.Scale = 0.35f;
						currentSelect = lastSelect;
						lastSelect = null;
					}
					else if(indx == 1)
					{
						lastSelect.Scale = 0.35f;;
						lastSelect = null;
					}
				}
				else
				{
					value.Scale = 0.7f;
					if( lastSelect != null)
						lastSelect.Scale = 0.35f;
					lastSelect = currentSelect;
					currentSelect = value;
				}
			}
		}
	}
	
	public static bool correctSelected
	{
		get
		{
			// True only when both selections exist and their names differ.
			return currentSelect != null && lastSelect != null && !currentSelect.name.Equals(lastSelect.name)
				 && !lastSelect.name.Equals(currentSelect.name);
		}
	}
	
	public Vector3[] listPath(int start, int end)
	{
		if(start > -1 && start < countPoint && end > -1 && end < countPoint)
		{
			// Uses array order, not graph links. For example, start 2 and end 5 gives the
			// positions of points 5, 4, 3, 2. Expects end >= start.
			int lengthPath = end - start + 1;
			Vector3[] path = new Vector3[lengthPath];
			int i = 0;
			for(int k = end; k > start - 1; k--)
			{	
				path[i] = listPoint[k].pos;
				i++;
			}
			return path;
		}
		
		return null;
	}
	
	public Vector3 Pos(int index)
	{
		return index > -1 && index < countPoint ? listPoint[index].pos : Vector3.zero;
	}
	
	public float Length(int[] path, int start)
	{
		float v = 0;
		// Adds straight-line distances between consecutive indices, beginning at position start.
		// For example, path {0,3,7} with start 1 sums only the 3-to-7 distance. A null or
		// one-element path gives 0.
		int length = path != null ? path.Length - 1 : 0;
		
		for( int i = start; i < length; i++)
		{
			v += Vector3.Distance(listPoint[path[i]].pos, listPoint[path[i + 1]].pos);
		}	
		
		return v;
	}
	
	//работа с алгаритмом поиска пути
	struct mNode
	{
		public int previousNode;
		public float minDistance;
		public bool unLock;
		public bool isChecked;
		
		public neighborsInfo[] neighbors;
		public int count;
		public int currentIndex;
		
		public mNode(InfoPointMap clone)
		{
			// A blocked point gets no neighbors, so the search never expands from it.
			unLock = clone.unLock;
			previousNode = -1;
			// MaxValue marks a distance that is not yet known.
			minDistance = float.MaxValue;
			neighbors = null;
			isChecked = false;
			
			if(!unLock)
			{
				count = clone.count;
				neighbors = clone.neighbors;
				currentIndex = clone.currentIndex;
			}
			else
			{
				count = 0;
				currentIndex = 0;
			}
		}
	}
	
	mNode[] CloneNodes
	{
		get
		{
			int length = listPoint.Length;
			// A fresh copy is made for every search, so visited flags and distances never carry
			// over between searches. The neighbors arrays are shared with listPoint because arrays
			// are references.
			mNode[] ret = new mNode[length];
			for( int i = 0; i < length; i++)
				ret[i] = new mNode(listPoint[i]);
			
			return ret;
		}
	}
	
	void AddValue(ref int[] array, int value)
	{
		int size = array.Length;
		System.Array.Resize(ref array, size + 1);
		array[size] = value;
	}
	
	bool ContainsValue(ref int[] array, int value)
	{
		int size = array != null ? array.Length : 0;
		
		if(size > 0)
		{
			for(int i = 0; i < size; i++)
			{
				if(array[i] == value)
					return true;
			}
		}
		
		return false;
	}
	
	void RemoveValue(ref int[] array, int value)
	{
		int size = array.Length;
		if(size > 0)
		{
			// Shifts later elements down over the first match and shrinks the array by one. For
			// example, removing 7 from {4,7,9} gives {4,9}. A missing value leaves the array
			// unchanged.
			bool removeElement = false;
			for(int i = 0; i < size; i++)
			{
				if(!removeElement && array[i] == value)
				{
					removeElement = true;
					size--;
					if(i == size)
						break;
				}
				
				if(removeElement)
					array[i] = array[i + 1];
			}
			
			if(removeElement)
				System.Array.Resize(ref array, size);
		}
	}
	
	public int[] RandPath
	{
		get
		{
			int lengthUnLock = unlockIndex.Count;
			// Start is drawn from the first half of the open list and end from the second half;
			// with 6 open points, start comes from entries 0–2 and end from entries 3–5. With one
			// open point both ends are the same, so the result is null.
			int start = unlockIndex[Random.Range(0, lengthUnLock / 2)];
			int end = unlockIndex[Random.Range(lengthUnLock / 2, lengthUnLock)];
			
			// A blocked endpoint or identical endpoints return null without a search.
			if(listPoint[start].unLock || listPoint[end].unLock || start == end)
				return null;
			
			int[] path = PathFindA(start, end, false);
			
			if(path != null && path.Length > 0)
				System.Array.Reverse(path);
			
			return path;
		}
	}
	
	public int[] Path(int start)
	{
		int lengthUnLock = unlockIndex.Count;
		// End is drawn from the whole open list.
		int end = unlockIndex[Random.Range(0, lengthUnLock)];;
		
		if(start == end || listPoint[start].unLock || listPoint[end].unLock)
			return null;
		
		int[] path = PathFindA(start, end, false);
		
		if(path != null && path.Length > 0)
				System.Array.Reverse(path);
		
		return path;
	}
	
	public int[] Path(int start, int end)
	{
		// No endpoint checks are made here before searching.
		int[] path = PathFindA(start, end, false);
		
		if(path != null && path.Length > 0)
				System.Array.Reverse(path);
		
		return path;
	}
	
	public Vector3[] PathPosition(int[] pathIndex)
	{
		// Null or empty input gives null.
		int size = pathIndex != null ? pathIndex.Length : 0;
		if(size > 0)
		{
			Vector3[] path = new Vector3[size];
			for(int i = 0; i < size; i++)
				path[i] = listPoint[pathIndex[i]].pos;
			
			return path;
		}
		
		return null;
	}
	
	public Vector3[] PathPosition(int start, int end)
	{
		int[] path = PathFindA(start, end, false);
		
		if(path != null && path.Length > 0)
		{
			System.Array.Reverse(path);
			int size = path.Length;
			
			Vector3[] ret = new Vector3[size];
			
			for(int i = 0; i < size; i++)
				ret[i] = Pos(path[i]);
			
			return ret;
		}
		
		return null;
	}
	
	//поиск пути для встречающихся пересечений из начального к конечному (конечный проверяется после поиска)
	public int[] PathFindA(int start, int end, bool debugmode)
	{	
		// Each round relaxes the current node's neighbors and picks the nearest unchecked one as
		// the next node. If no neighbor qualifies, it takes the first entry left in noChecks. The
		// search stops as soon as end is reached and does not go on to settle other nodes.
		mNode[] nodes = CloneNodes;
		
		//инициализация списка непроверенных вершымн
		int[] noChecks = new int[0];
		
		//инициализация
		float timeEnded = timeMaxFindPath + Time.realtimeSinceStartup;
		int indexNotChek = start;
		bool cashState = false;
		string comment = string.Empty;
		// A distance of 0 at start seeds the first relaxation.
		nodes[start].minDistance = 0;
		bool isChekedBool = true;
		
		while(isChekedBool)
		{
			//проверка превышения максимально допустимого времени выполнения метода поиска
			if(Time.realtimeSinceStartup > timeEnded)
			{
				comment = "Превышено время поиска пути";
				break;
			}
			
			//получаем узлы для обработки			
			int minIndex = -1;
			float minValueMinDistance = float.MaxValue;
			
			for(int i = 0; i < nodes[indexNotChek].count; i++)
			{
				int index = nodes[indexNotChek].neighbors[i].index;
				
				//если соседнии вершины еще не проверенны и он не заблокирован (заблокирован = выжно)
				if(!nodes[index].isChecked && !nodes[index].unLock)
				{	
					float currentCalc = nodes[indexNotChek].minDistance + nodes[indexNotChek].neighbors[i].distance;
					
					if(nodes[index].minDistance > currentCalc)
					{
						nodes[index].previousNode = indexNotChek;
						
						// End needs only its predecessor link for the backtrack, so its distance
						// is not stored.
						if(index == end) 
						{
							cashState = true;
							isChekedBool = false;
							break;
						}
						
						nodes[index].minDistance = currentCalc;
					}
					
					// minIndex is the smallest distance among this node's unchecked neighbors
					// only, not across all of noChecks.
					if(minValueMinDistance > nodes[index].minDistance)
					{
						minValueMinDistance = nodes[index].minDistance;
						minIndex = index;
					}
					
					if(!ContainsValue(ref noChecks, index))
					{
						AddValue(ref noChecks, index);
					}
				}
			}
			
			if(!isChekedBool)
				break;
			
			nodes[indexNotChek].isChecked = true;
			RemoveValue(ref noChecks, indexNotChek);
			
			indexNotChek = -1;
			
			if(minIndex > -1)
			{
				indexNotChek = minIndex;
			}
			else if(noChecks.Length > 0)	
			{
				indexNotChek = noChecks[0];
				RemoveValue(ref noChecks, indexNotChek);
			}
			
			// Picking end as the next node also finishes the search; a relaxation has already set
			// its predecessor.
			if(indexNotChek == end)
			{
				cashState = true;
				break;
			}
			
			// With no neighbor left and nothing queued, end is unreachable and the result is null.
			if(indexNotChek == -1)
				isChekedBool = false;
		}
		//конец
		
		int[] path = new int[0];
		
		if(cashState)
		{
			// Follows predecessor links from end back to start, so the array runs end first. For
			// example, start 0 and end 3 via point 1 gives {3,1,0}.
			int curI = end;
			AddValue(ref path, end);
			
			while(curI != start)	
			{
				curI = nodes[curI].previousNode;
				AddValue(ref path, curI);
			}
		}
		else
		{
			path = null;
		}
		
		noChecks = null;
		nodes = null;
		
		return path;
	}
	
	public static string Print(List<int> prnt)
	{
		string str = string.Empty;
		
		// A comma goes before each entry, so {1,2} gives ",1,2".
		foreach(int p in prnt)
			str += "," + p;
		
		return str;
	}
	
	string Print(int[] prnt)
	{
		string str = string.Empty;
		
		if(prnt != null)
		{
			// A comma goes after each entry, so {1,2} gives "1,2,".
			for(int i = 0; i < prnt.Length; i++)
				str += prnt[i] + ",";
		}
		
		return str;
	}
	//конец алгоритма поиска
	
	public bool Connect()
	{
		// Needs two selections with different names. Otherwise it logs a warning, recounts the
		// points and returns false.
		if(currentSelect != null && lastSelect != null && !lastSelect.name.Equals(currentSelect.name))
		{
			currentSelect.AddNeighbor(lastSelect);
			lastSelect.AddNeighbor(currentSelect);
			return true;
		}
		
		UnityEngine.Debug.LogWarning("Problem Point Connect");
		countPoint = listPoint != null ? listPoint.Length : 0;
		return false;
	}
	
	[ContextMenu("Points")]
	void collectCorrectIndex()
	{
		PointMotionMap[] points = transform.GetComponentsInChildren<PointMotionMap>();
		// Context-menu action: moves every child point's render zone to one fixed local offset.
		Vector3 zonePos = new Vector3(-0.0116f, -0.1528f, -0.6539344f);
		
		for(int i = 0; i < points.Length; i++)
			points[i].zonaRender.transform.localPosition = zonePos;
	}
}
