/*
 * Finds paths on a grid that is a field scaled up by an integer factor, where cells holding 0 are
 * passable. FindPath resets the per-search state and runs an A*-style search with a Manhattan
 * heuristic and caller-supplied cell weights. It then rebuilds the path to the best cell reached
 * within the given radius of the finish. The arrays are allocated once and reused, so one instance
 * serves one search at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathFinder 
{
	public int[][] a;
	float[][] d;
	int[][] w;
	bool[][] visited;
	Point[][] path, pts;
	int rows, cols;
	public bool inited;
	Point s,f;
	Point bestPoint;
	float t0,t1,t2,t3;
	Point rangePoint = new Point(0,0);
	public bool firstInit = true;
	int scale = 2;
	float radius = 1;
	int counter;

	public static int MAX = 10000;

	public void RefreshField(int[,] field)
	{
		for (int i=0;i<rows;i++)
		{
			for (int j=0;j<cols;j++)
			{
				// Each field cell fills a block of scale by scale grid cells; with scale 2, grid
				// cell (3,5) reads field[1,2].
				a[i][j] = field[i / scale,j / scale];
			}
		}
	}

	public PathFinder(int sizeR, int sizeC, int[,] field, int sizeScale)
	{
		// rows and cols are the field's size magnified by sizeScale, the scale of the mapping into
		// field.
		rows = sizeR*sizeScale;
		cols = sizeC*sizeScale;
		// MAX is static, so each new PathFinder sets it for all instances to its own cell count,
		// which init uses as the starting cost.
		MAX = rows*cols;
		this.scale = sizeScale;
		bestPoint = new Point(-1,-1);
		d = new float[rows][];
		a = new int[rows*scale][];
		visited = new bool[rows][];
		path = new Point[rows][];
		pts = new Point[rows][];
		for (int i = 0; i < rows; i++)
		{
			d[i] = new float[cols];
			a[i] = new int[cols];
			visited[i] = new bool[cols];
			path[i] = new Point[cols];
			pts[i] = new Point[cols];
		}

		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				a[i][j] = field[i / scale,j / scale];
				pts[i][j] = new Point(i,j);
			}
		}
	}

	List<Point> GetBestPath(Point finish)
	{
		int curr_r = finish.r;
		int curr_c = finish.c;
		List<Point> path_list = new List<Point>();

		// An unset best point returns an empty list, and so does a best point equal to the start,
		// because the start is never given a predecessor.
		if (curr_r < 0 || curr_c < 0 || path[curr_r][curr_c].r < 0)
		{
			return path_list;
		}
		path_list.Add(finish);
		// Predecessors are walked back to the start and each is inserted at the front, so the list
		// runs from start to finish.
		while (curr_r != s.r || curr_c != s.c)
		{
			Point new_point = path[curr_r][curr_c];
			path_list.Insert(0,new_point);
			curr_r = new_point.r;
			curr_c = new_point.c;
		}

		int cnt = 1;
		// A middle point is dropped when its neighbours are under 1.5 cells apart. For example,
		// (0,0),(0,1),(1,1) loses (0,1) because the ends are 1.41 apart, while a straight run
		// keeps its points.
		while (cnt <path_list.Count-1)
		{
			if (Point.Distance(path_list[cnt-1],path_list[cnt+1])<1.5f) 
			{
				path_list.RemoveAt(cnt);
			}
			else
			{
				cnt++;
			}
		}
		return path_list;
	}

	public List<Point> FindPath(Point start, Point finish, float radius, int[][] weights)
	{
		w = weights;
		// The radius is converted to grid cells, so 1.5 with scale 2 becomes 3.
		init(start,finish, radius*scale);
		
		StartAStar();
		return GetBestPath(bestPoint);
	}

	void ShowPath()
	{
		int rows = BattleManager.FIELD_SIZE.r*BattleManager.FIELD_SCALE;
		int cols = BattleManager.FIELD_SIZE.c*BattleManager.FIELD_SCALE;
		string msg = "WEIGHTS \n";
		for (int i = 0; i < rows; i++){
			for (int j = 0; j < cols; j++){
				msg += " " + d[i][j];
			}
			msg = msg + "\n";
		}
		Debug.Log(msg);
	}

	void init(Point start, Point finish, float radius)
	{
		s = start;
		f = finish;
		bestPoint.r = -1;
		bestPoint.c = -1;
		this.radius = radius;

		for (int i=0;i<rows;i++)
		{
			for (int j=0;j<cols;j++)
			{
				// h is the Manhattan distance to the finish; free cells start at cost MAX and
				// blocked cells at -MAX.
				pts[i][j].h = Mathf.Abs(i - f.r) + Mathf.Abs(j - f.c);
				path[i][j] = new Point(-1,-1);
				visited[i][j] = false;
				if (a[i][j] == 0)
				{
					pts[i][j].g = MAX;
					d[i][j] = MAX;	
				}
				else
				{
					pts[i][j].g = -MAX;
					d[i][j] = -MAX;
				}

			}
		}
		inited = true;
	}

	void StartAStar()
	{
		List<Point> activeQueue = new List<Point>();
		pts[s.r][s.c].g = 0;
		markPoint(s.r,s.c,s.h);
		activeQueue.Add(pts[s.r][s.c]);
		while (activeQueue.Count > 0)
		{
			// The open list is re-sorted on every pass by g plus h through Point.CompareTo, so the
			// cheapest point is expanded first.
			activeQueue.Sort();
			Point p = activeQueue[0];
			activeQueue.RemoveAt(0);
			int r = p.r;
			int c = p.c;
			visitPoint(r,c,p.g+p.h);

			List<Point> sQueue = new List<Point>();
			if (r > 0 && a[r-1][c] == 0 && !visited[r-1][c])
			sQueue.Add(pts[p.r-1][p.c]);
			if (r < rows-1 && a[r+1][c] == 0 && !visited[r+1][c])
			sQueue.Add(pts[r+1][c]);
			if (c > 0 && a[r][c-1] == 0 && !visited[r][c-1])
			sQueue.Add(pts[r][c-1]);
			if (c < cols-1 && a[r][c+1] == 0 && !visited[r][c+1])
			sQueue.Add(pts[r][c+1]);

			for (int i=0; i<sQueue.Count; i++)
			{
				Point child = sQueue[i];
				// A new neighbour gets cost p.g plus its own weight, and a neighbour already
				// queued is updated only when that cost is lower.
				if (!activeQueue.Contains(child))
				{
					activeQueue.Add(child);
					path[child.r][child.c] = p;
					child.g = p.g+w[child.r][child.c];
					markPoint(child.r,child.c,child.h + p.g + w[child.r][child.c]);
				}
				else
				{
					if (child.g > p.g + w[child.r][child.c])
					{
						child.g = p.g + w[child.r][child.c];
						path[child.r][child.c] = p;
						markPoint(child.r,child.c,child.h + p.g + w[child.r][child.c]);
					}
				}
			}
			// The search stops once the expanded point lies within the radius of the finish;
			// otherwise it runs until the queue is empty.
			if (checkPoint(p)) break;
		}
	}

	void StartWave()
	{
		markPoint(f.r,f.c,MAX);
		Queue<Point> myQueue = new Queue<Point>();
		myQueue.Enqueue(s);
		markPoint(s.r,s.c,0);
		while (myQueue.Count > 0)
		{
			Point p = myQueue.Dequeue();
			int r = p.r;
			int c = p.c;
			visitPoint(r,c,d[r][c]);

			if (r > 0 && a[r-1][c] == 0 && d[r-1][c] > d[r][c]+w[r-1][c])
			{
				myQueue.Enqueue(new Point(r-1,c));
				path[r-1][c] = p;
				markPoint(r-1,c,d[r][c]+w[r-1][c]);
			}
			if (r < rows-1 && a[r+1][c] == 0 && d[r+1][c] > d[r][c]+w[r+1][c])
			{
				myQueue.Enqueue(new Point(r+1,c));
				path[r+1][c] = p;
				markPoint(r+1,c,d[r][c]+w[r+1][c]);
			}
			if (c > 0 && a[r][c-1] == 0 && d[r][c-1] > d[r][c]+w[r][c-1])
			{
				myQueue.Enqueue(new Point(r,c-1));
				path[r][c-1] = p;
				markPoint(r,c-1,d[r][c]+w[r][c-1]);
			}
			if (c < cols-1 && a[r][c+1] == 0 && d[r][c+1] > d[r][c]+w[r][c+1])
			{
				myQueue.Enqueue(new Point(r,c+1));
				path[r][c+1] = p;
				markPoint(r,c+1,d[r][c]+w[r][c+1]);
			}
		}
	}

	void markPoint(int r, int c, float v)
	{
		d[r][c] = v;
		checkRange(r,c);
	}

	void visitPoint(int r, int c, float v)
	{
		visited[r][c] = true;
		d[r][c] = v;
		checkRange(r,c);
	}

	bool checkPoint(Point p)
	{
		float range = Point.Distance(f,p);
		return (range <= radius);
	}

	void checkRange(int r, int c)
	{
		rangePoint.r = r; rangePoint.c = c;
		float range = Point.Distance(f,rangePoint);
		if (range <= radius)
		{
			// Among cells within the radius, bestPoint keeps the lowest d, and the cell marked
			// first wins a tie.
			if (bestPoint.r < 0 || bestPoint.c < 0 || d[r][c] < d[bestPoint.r][bestPoint.c])
			{
				bestPoint.r = rangePoint.r;
				bestPoint.c = rangePoint.c;
			}
		}
	}

	public Point Vector2ToPoint(Vector2 vec)
	{
		// Vector x maps to the column and y to the row, each multiplied by scale and rounded, so
		// (1.3, 2.6) with scale 2 gives row 5, column 3.
		return new Point(Mathf.RoundToInt(vec.y*scale), Mathf.RoundToInt(vec.x*scale));
	}

	public Vector2 PointToVector2(Point p)
	{
		return new Vector2((0f+p.c)/(0f+scale), (0f+p.r)/(0f+scale));
	}
}

public class Point : System.IComparable{
	public int r, c, h, g;
	public Point(int r, int c){
		this.r = r;
		this.c = c;
	}
	public int CompareTo(object obj){
		Point p = obj as Point;
		return this.h+this.g-(p.h+p.g);
	}

	public static float Distance(Point a, Point b)
	{
		return Mathf.Sqrt((b.r-a.r)*(b.r-a.r)+(b.c-a.c)*(b.c-a.c));
	}
	public override string ToString(){
		return "(r:"+this.r+",c:"+this.c+")";
	}
}
