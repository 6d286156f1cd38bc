using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A group of moving blocks and the track they slide along, in grid coordinates.
/// </summary>
[Serializable]
public class BlockTrack {

	[Serializable]
	public class Node {
		public Vector2Int coords;
		/// <summary>
		/// Open directions: 1 = y + 1, 2 = x + 1, 4 = y - 1, 8 = x - 1.
		/// </summary>
		public int directions;
		public bool start;
		public bool showTerminal;

		public Node(Vector2Int coords, int track, bool start = false) {
			this.coords = coords;
			directions = track;
			this.start = start;
		}

		public void AddDirection(int direction) {
			directions |= direction;
		}

		public void RemoveDirection(int direction) {
			directions &= ~direction;
		}
	}

	public List<Vector2Int> blocks = new List<Vector2Int>();
	public List<Node> track = new List<Node>();

	/// <summary>
	/// The index of the track node on coords, or -1 when there is none.
	/// </summary>
	public int HasTrack(Vector2Int coords) {
		return track.FindIndex(n => n.coords == coords);
	}

	/// <summary>
	/// The track node under one of the group's blocks, or null when no block stands on the track.
	/// </summary>
	public Node GetNode() {
		return track.FirstOrDefault(n => blocks.Contains(n.coords));
	}
}
