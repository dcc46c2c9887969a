/*
 * Keeps tiles in memory with a last-access time per tile; Add and Find refresh that time, and
 * adding a new key can evict the oldest tiles. All public operations run under one lock; Clean
 * runs inside Add's lock and calls Remove, which takes the same lock again re-entrantly.
 */
using BruTile;
using BruTile.Cache;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace SitePlanner.Viewport.DynamicTiles
{
	public class TimestampMemoryCache<T> : ITileCache<T>
	{
		private Dictionary<TileIndex, T> tiles;
		/// <summary>
		/// Last Add or Find time of each key; this dictionary and tiles always hold the same keys.
		/// </summary>
		private Dictionary<TileIndex, DateTime> timestamps;
		private readonly Func<TileIndex, bool> keepTileCallback;

		public int MinTiles { get; set; }
		public int MaxTiles { get; set; }

		#region Lock

		private object globalLock = new object();

		#endregion

		public TimestampMemoryCache(int minTiles, int maxTiles, Func<TileIndex, bool> keepTileCallback = null)
		{
			this.keepTileCallback = keepTileCallback;
			this.MinTiles = minTiles;
			this.MaxTiles = maxTiles;
			tiles = new Dictionary<TileIndex, T>();
			timestamps = new Dictionary<TileIndex, DateTime>();
		}

		public void Add(TileIndex index, T tile)
		{
			lock (globalLock)
			{
				// Replacing an existing key refreshes its time but never triggers eviction.
				if (tiles.ContainsKey(index))
				{
					tiles[index] = tile;
					timestamps[index] = DateTime.UtcNow;
					return;
				}
				tiles.Add(index, tile);
				timestamps.Add(index, DateTime.UtcNow);
				Clean();
			}
		}

		public void Clear()
		{
			lock (globalLock)
			{
				tiles.Clear();
				timestamps.Clear();
			}
		}

		private void Clean()
		{
			// Eviction starts once the count reaches MaxTiles.
			if (tiles.Count < MaxTiles) return;

			var atMininumCount = 0;
			if (keepTileCallback != null)
			{
				// Tiles the callback wants kept get the current time, so they sort last and are
				// evicted only after all others.
				var toBeKeptKeys = timestamps.Keys.Where(keepTileCallback).ToList();
				foreach (var tileToBeKept in toBeKeptKeys)
					timestamps[tileToBeKept] = DateTime.UtcNow; //Keep them
				atMininumCount = toBeKeptKeys.Count;
			}

			// Shrinks to max(MinTiles, kept count); e.g. 100 tiles, MinTiles 50 and 3 kept remove
			// the 50 oldest. A negative count makes Take yield nothing.
			var numbeOfTilestoRemove = tiles.Count - Math.Max(MinTiles, atMininumCount);
			if (numbeOfTilestoRemove == 0) return;
			// OrderBy buffers all entries before yielding, so Remove may change timestamps during
			// this loop.
			foreach (var x in timestamps.OrderBy(x => x.Value).Take(numbeOfTilestoRemove))
			{
				Remove(x.Key);
			}
		}

		public T Find(TileIndex index)
		{
			lock (globalLock)
			{
				// A miss returns default(T) and leaves the timestamps untouched.
				if (!tiles.ContainsKey(index)) return default(T);

				timestamps[index] = DateTime.UtcNow; //update timestamp
				return tiles[index];
			}
		}

		public void Remove(TileIndex index)
		{
			lock (globalLock)
			{
				if (!tiles.ContainsKey(index)) return;

				tiles.Remove(index);
				timestamps.Remove(index);
			}
		}
	}
}
