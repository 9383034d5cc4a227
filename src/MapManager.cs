/*
 * Builds a 100 by 100 cave grid in which true means wall. initialiseMap seeds the border and
 * random walls, generateMap runs five doSimulationStep passes, thins lone walls and stores the
 * result. cell and overlay then read the stored grid, treat anything outside it as wall, and pick
 * a tile index for each wall from its eight neighbours. map stays null until generateMap runs, so
 * cell and overlay need that call first.
 */
using UnityEngine;

public class MapManager {
	private static MapManager instance;
	public const int width = 100;
	public const int height = 100;

	bool[,] map;

	float chanceToStartAlive = 0.3f;
	/// <summary>
	/// A dead cell becomes wall with more than 4 wall neighbours, and a wall survives with at least
	/// 3 of them.
	/// </summary>
	int birthLimit = 4;
	int deathLimit = 3;
	int numberOfSteps = 5;

	public static MapManager Instance {
		get {
			if (instance == null) {
				instance = new MapManager ();
			}
			return instance;
		}
	}


	public bool[,] initialiseMap (bool[,] map)
	{

		
		// Only sets cells to true, so the grid passed in must be freshly allocated and all false.
		for (int x =0; x<width; x++) {
			for (int y =0; y<height; y++) {
				// 99 is width and height minus one, so the whole border is always wall.
				if (x==0 || y ==0 || x==99 || y == 99 || Random.value< chanceToStartAlive) {
					map [x, y] = true;
				}
			}
		}
		// Clears the centre cell and its four orthogonal neighbours so the middle is open;
		// doSimulationStep repeats this after every pass.
		map [50, 50] = false;
		map [50, 49] = false;
		map [50, 51] = false;
		map [51, 50] = false;
		map [49, 50] = false;
		return map;
	}

	public bool[,] generateMap ()
	{
		bool[,] world = new bool[width, height];
		world = initialiseMap (world);
		for (int x = 0; x< numberOfSteps; x++) {
			world = doSimulationStep (world);
		}

		removeSolo (world);  
		map = world;
		return world;
	}

	public int countAliveNeighbours (bool[,] map, int x, int y)
	{
		int count = 0;
		for (int i =-1; i<2; i++) {
			for (int j=-1; j<2; j++) {
				int neighbour_x = x + i;
				int neighbour_y = y + j;

				if (i == 0 && j == 0) {
					//do nothing
				} else if (neighbour_x < 0 || neighbour_y<0 || neighbour_x >= width || neighbour_y >= height) {
					count = count + 1;
				} else if (map [neighbour_x, neighbour_y]) {
					count = count + 1;
				}

			}
		}
		return count;
	}

	public bool[,] doSimulationStep (bool[,] oldMap)
	{
		bool[,] newMap = new bool[width, height];
		for (int x =0; x<width; x++) {
			for (int y =0; y<height; y++) {
				// Reads only oldMap and writes only newMap, so every cell in a pass sees the same
				// previous state.
				int nbs = countAliveNeighbours (oldMap, x, y);
				if (oldMap [x, y]) {
					if (nbs < deathLimit) {
						newMap [x, y] = false;
					} else {
						newMap [x, y] = true;
					}
				}
				//Else If already dead
				else {
					// Example: a dead cell with 5 wall neighbours becomes wall (5 > 4), while one
					// with 4 stays open.
					if (nbs > birthLimit) {
						newMap [x, y] = true;
					} else {
						newMap [x, y] = false;
					}
				}
			}
		}

		newMap [50, 50] = false;
		newMap [50, 49] = false;
		newMap [50, 51] = false;
		newMap [51, 50] = false;
		newMap [49, 50] = false;
		return newMap;
	}

	public void placeTreasure (bool[,] world)
	{
		int maxNb = 5;
		for (int x =0; x<width; x++) {
			for (int y =0; y<height; y++) {
				if (!world [x, y]) {
					int nbs = countAliveNeighbours (world, x, y);
					if (nbs >= maxNb) {
					}

				}
			}
		}

	}

	public void removeSolo (bool[,] world)
	{
		// Skips the outer ring so the ±1 indexes stay in range. It edits in place, so a wall
		// cleared earlier in the scan already counts as open for later cells. A wall with open
		// cells on both horizontal sides or on both vertical sides is removed.
		for (int x =1; x<99; x++) {
			for (int y =1; y<99; y++) {
				if (world [x, y]) {
					if ((!world [x - 1, y] && !world [x + 1, y]) || (!world [x, y - 1] && !world [x, y + 1])) {
						world [x, y] = false;
					}
				}
			}
		}

	}


	public bool cell (int x, int y)
	{
		// Off-grid reads count as wall, the same as in countAliveNeighbours.
		if (x < 0 || x >= width || y < 0 || y >= height) {
			return true;
		}
		return map [x, y];
	}

	/// <summary>
	/// An open cell gives 0. A wall builds an 8-bit mask of its wall neighbours and tests the masks
	/// in order, and the first test whose bits are all present chooses a tile from 1 to 12, so the
	/// order matters. A mask of 255 (every neighbour a wall) also returns 0, and a mask no test
	/// matches is returned unchanged.
	/// </summary>
	public int overlay (int x, int y)
	{
		if (!cell (x, y)) {
			return 0;
		}


		int flag = 0;

		if (cell (x - 1, y + 1)) {
			flag |= 0x01;
		}
		if (cell (x, y + 1)) {
			flag |= 0x02;
		}
		if (cell (x + 1, y + 1)) {
			flag |= 0x04;
		}
		if (cell (x - 1, y)) {
			flag |= 0x08;
		}
		if (cell (x + 1, y)) {
			flag |= 0x10;
		}
		if (cell (x - 1, y - 1)) {
			flag |= 0x20;
		}
		if (cell (x, y - 1)) {
			flag |= 0x40;
		}
		if (cell (x + 1, y - 1)) {
			flag |= 0x80;
		}

		if (flag == 255) {
			flag = 0; //아예 없는 곳.
		} else if (check (flag, 251)) {
			flag = 5;
		} else if (check (flag, 254)) {
			flag = 6;
		} else if (check (flag, 127)) {
			flag = 7;
		} else if (check (flag, 223)) {
			flag = 8;
		} else if (check (flag, 248)) {
			flag = 1;
		} else if (check (flag, 31)) {
			flag = 2;
		} else if (check (flag, 214)) {
			flag = 3;
		} else if (check (flag, 107)) {
			flag = 4;
		} else if ((flag & 208) == 208) {
			flag = 9;
		} else if ((flag & 104) == 104) {
			flag = 10;
		} else if ((flag & 22) == 22) {
			flag = 11;
		} else if ((flag & 11) == 11) {
			flag = 12;
		}

		return flag;
	}


	bool check (int a, int b)
	{
		// True when every bit of b is set in a; extra bits in a are ignored.
		return (a & b) == b;
	}
		

}
