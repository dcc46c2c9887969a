/*
 * Static helpers for building map tiles in the viewport. Two methods pad a centre tile's elevation
 * data or diffuse image by one pixel on each side, taking border values from the eight neighbours
 * of a 3x3 tile grid indexed [column, row] with [1,1] as the centre, and falling back to the
 * centre's own edges when a neighbour is null. GenerateTileGeometry builds a textured two-triangle
 * quad whose vertex colours carry height-texture coordinates. The remaining methods reproject
 * point lists between WGS84 and Web Mercator and compute a tile's world extent.
 */
using BruTile;
using DotSpatial.Projections;
using HelixToolkit.SharpDX.Core;
using SIMULTAN.Data.SimMath;
using SitePlanner.Projections;
using SitePlanner.Viewport.Elevation;
using SitePlanner.Viewport.Terrain;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color4 = SharpDX.Color4;
using Vector2 = SharpDX.Vector2;
using Vector3 = SharpDX.Vector3;

namespace SitePlanner.Viewport.DynamicTiles
{
	public class TileUtils
	{
		/// <summary>
		/// Returns a (width+2) x (height+2) row-major grid where cell (x, y) holds centre sample
		/// (x-1, y-1) and the outer ring comes from the touching neighbour edge; each value is
		/// scaled and copied into all four channels. As a side effect it stores the unscaled min
		/// and max, padding included, on the centre tile.
		/// </summary>
		public static (Color4[] data, int width, int height) CreatePaddedElevationMap(Tile[,] tiles, float scale)
		{
			int width = tiles[1, 1].ElevationTile.Width;
			int height = tiles[1, 1].ElevationTile.Height;
			// Sized as w*h + 4 + 2w + 2h, which equals (w+2)*(h+2) when Data holds w*h samples;
			// for a 256 x 256 tile that is 65536 + 4 + 512 + 512 = 66564 = 258 * 258.
			Color4[] colors = new Color4[tiles[1, 1].ElevationTile.Data.Length + 4 + (2 * width) + (2 * height)];

			float min = float.MaxValue;
			float max = float.MinValue;

			float elevation = 0;

			// The outer loop runs over columns, so writes go down each column, but the target
			// index x + y*(width+2) still lays them out row-major.
			for (int x = 0; x < width + 2; x++)
			{
				for (int y = 0; y < height + 2; y++)
				{
					// Padded row 0 is fed by the last row (height-1) of the tile above, tiles[..,
					// 0]; on every side the neighbour's facing edge is used.
					if (y == 0)
					{
						if (x == 0)
						{
							//top left
							if (tiles[0, 0] != null)
								elevation = (float)GetElevationData(tiles[0, 0], width - 1, height - 1);
							else
								elevation = tiles[1, 1].ElevationTile.Data[0];

						}
						else if (x > 0 && x < width + 1)
						{
							//top
							if (tiles[1, 0] != null)
								elevation = (float)GetElevationData(tiles[1, 0], x - 1, height - 1);
							else
								elevation = tiles[1, 1].ElevationTile.Data[x - 1];

						}
						else
						{
							//top right
							if (tiles[2, 0] != null)
								elevation = (float)GetElevationData(tiles[2, 0], 0, height - 1);
							else
								elevation = tiles[1, 1].ElevationTile.Data[width - 1];

						}
					}
					else if (y == height + 1)
					{
						// The bottom padding row takes row 0 of the tiles below; the fallback
						// reads the centre's last row, which starts at index width*(height-1).
						if (x == 0)
						{
							//bottom left
							if (tiles[0, 2] != null)
								elevation = (float)GetElevationData(tiles[0, 2], width - 1, 0);
							else
								elevation = tiles[1, 1].ElevationTile.Data[width * (height - 1)];
						}
						else if (x > 0 && x < width + 1)
						{
							//bottom
							if (tiles[1, 2] != null)
								elevation = (float)GetElevationData(tiles[1, 2], x - 1, 0);
							else
								elevation = tiles[1, 1].ElevationTile.Data[x - 1 + width * (height - 1)];
						}
						else
						{
							//bottom right
							if (tiles[2, 2] != null)
								elevation = (float)GetElevationData(tiles[2, 2], 0, 0);
							else
								elevation = tiles[1, 1].ElevationTile.Data[width * height - 1];
						}
					}
					else
					{
						// Inner rows: column 0 takes the left neighbour's last column and column
						// width+1 the right neighbour's first column. On fallback, y*width-1 is
						// the last sample of centre row y-1, e.g. y=1 and width=256 give index
						// 255.
						if (x == 0)
						{
							//left
							if (tiles[0, 1] != null)
								elevation = (float)GetElevationData(tiles[0, 1], width - 1, y - 1);
							else
								elevation = tiles[1, 1].ElevationTile.Data[(y - 1) * width];
						}
						else if (x > 0 && x < width + 1)
						{
							//center
							elevation = (float)GetElevationData(tiles[1, 1], x - 1, y - 1);
						}
						else
						{
							//right
							if (tiles[2, 1] != null)
								elevation = (float)GetElevationData(tiles[2, 1], 0, y - 1);
							else
								elevation = tiles[1, 1].ElevationTile.Data[y * width - 1];
						}
					}

					// Min and max are taken before scaling, so they stay in the data's own units.
					if (elevation < min)
						min = elevation;
					if (elevation > max)
						max = elevation;

					elevation *= scale;

					colors[x + y * (width + 2)] = new Color4(elevation, elevation, elevation, elevation);
				}
			}

			// The range is written onto the centre tile, so callers read it there after this call.
			tiles[1, 1].ElevationTile.MinHeight = min;
			tiles[1, 1].ElevationTile.MaxHeight = max;

			return (colors, width + 2, height + 2);
		}

		/// <summary>
		/// Gets the height of a point in the map, with no regards to map boundaries
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private static double GetElevationData(Tile tile, int x, int y)
		{
			// Bounds are checked against this tile's own width and height, so reading a neighbour
			// with the centre's edge indices throws IndexOutOfRangeException if that neighbour is
			// smaller.
			if (x < 0 || x >= tile.ElevationTile.Width)
				throw new IndexOutOfRangeException(nameof(x));
			if (y < 0 || y >= tile.ElevationTile.Height)
				throw new IndexOutOfRangeException(nameof(y));

			// Data is row-major: sample (x, y) sits at x + y*Width.
			return tile.ElevationTile.Data[x + y * tile.ElevationTile.Width];
		}


		/// <summary>
		/// Draws the centre image into a bitmap one pixel larger on each side and fills that
		/// one-pixel frame from the facing edges of the neighbour images, in pixel units. The
		/// returned bitmap is newly created, so the caller owns it and its disposal.
		/// </summary>
		public static Bitmap CreatePaddedDiffuseMap(Tile[,] images)
		{
			if (images[1, 1] == null)
				throw new ArgumentNullException("Image 1,1 cannot be null");

			int width;
			int height;
			int imgwidth, imgheight;
			// Each tile object is locked while its Image is read, here to capture the sizes once;
			// every later draw takes the lock of the tile it reads from.
			lock (images[1, 1])
			{
				width = images[1, 1].Image.Width + 2;
				height = images[1, 1].Image.Height + 2;
				imgwidth = images[1, 1].Image.Width;
				imgheight = images[1, 1].Image.Height;
			}

			var result = new Bitmap(width, height);

			using (Graphics g = Graphics.FromImage(result))
			{
				//Top Left
				if (images[0, 0] != null)
				{
					// The corner takes the neighbour's opposite corner pixel, here the
					// bottom-right pixel of the top-left tile.
					lock (images[0, 0])
						g.DrawImage(images[0, 0].Image, new Rectangle(0, 0, 1, 1), new Rectangle(imgwidth - 1, imgheight - 1, 1, 1), GraphicsUnit.Pixel);
				}
				else
				{
					// Without a neighbour, each fallback repeats the centre image's own nearest
					// edge or corner pixels.
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(0, 0, 1, 1), new Rectangle(0, 0, 1, 1), GraphicsUnit.Pixel);
				}

				//Top
				if (images[1, 0] != null)
				{
					// The top strip, imgwidth wide and starting at x=1, copies the last row of the
					// tile above.
					lock (images[1, 0])
						g.DrawImage(images[1, 0].Image, new Rectangle(1, 0, imgwidth, 1), new Rectangle(0, imgheight - 1, imgwidth, 1), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(1, 0, imgwidth, 1), new Rectangle(0, 0, imgwidth, 1), GraphicsUnit.Pixel);
				}

				//Top Right
				if (images[2, 0] != null)
				{
					lock (images[2, 0])
						g.DrawImage(images[2, 0].Image, new Rectangle(imgwidth + 1, 0, 1, 1), new Rectangle(0, imgheight - 1, 1, 1), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(imgwidth + 1, 0, 1, 1), new Rectangle(imgwidth - 1, 0, 1, 1), GraphicsUnit.Pixel);
				}

				//left
				if (images[0, 1] != null)
				{
					// The left strip copies the last column of the left neighbour.
					lock (images[0, 1])
						g.DrawImage(images[0, 1].Image, new Rectangle(0, 1, 1, imgheight), new Rectangle(imgwidth - 1, 0, 1, imgheight), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(0, 1, 1, imgheight), new Rectangle(0, 0, 1, imgheight), GraphicsUnit.Pixel);
				}

				//center
				lock (images[1, 1])
					g.DrawImage(images[1, 1].Image, new Rectangle(1, 1, imgwidth, imgheight), new Rectangle(0, 0, imgwidth, imgheight), GraphicsUnit.Pixel);

				//right
				if (images[2, 1] != null)
				{
					lock (images[2, 1])
						g.DrawImage(images[2, 1].Image, new Rectangle(imgwidth + 1, 1, 1, imgheight), new Rectangle(0, 0, 1, imgheight), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(imgwidth + 1, 1, 1, imgheight), new Rectangle(imgwidth - 1, 0, 1, imgheight), GraphicsUnit.Pixel);
				}

				//bottom left
				if (images[0, 2] != null)
				{
					// The bottom-left corner takes the top-right pixel of that neighbour.
					lock (images[0, 2])
						g.DrawImage(images[0, 2].Image, new Rectangle(0, imgheight + 1, 1, 1), new Rectangle(imgwidth - 1, 0, 1, 1), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(0, imgheight + 1, 1, 1), new Rectangle(0, imgheight - 1, 1, 1), GraphicsUnit.Pixel);
				}

				//bottom
				if (images[1, 2] != null)
				{
					lock (images[1, 2])
						g.DrawImage(images[1, 2].Image, new Rectangle(1, imgheight + 1, imgwidth, 1), new Rectangle(0, 0, imgwidth, 1), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(1, imgheight + 1, imgwidth, 1), new Rectangle(0, imgheight - 1, imgwidth, 1), GraphicsUnit.Pixel);
				}

				//bottom right
				if (images[2, 2] != null)
				{
					lock (images[2, 2])
						g.DrawImage(images[2, 2].Image, new Rectangle(imgwidth + 1, imgheight + 1, 1, 1), new Rectangle(0, 0, 1, 1), GraphicsUnit.Pixel);
				}
				else
				{
					lock (images[1, 1])
						g.DrawImage(images[1, 1].Image, new Rectangle(imgwidth + 1, imgheight + 1, 1, 1), new Rectangle(imgwidth - 1, imgheight - 1, 1, 1), GraphicsUnit.Pixel);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds one quad: positions are quadPoints times scale, normals are copied, and indices
		/// 0-1-2 and 2-3-0 form two triangles sharing the 0-2 diagonal. Vertices 0 to 3 pair with
		/// the texture and colour coordinates in the same order.
		/// </summary>
		public static Geometry3D GenerateTileGeometry(List<SharpDX.Vector3> quadPoints, List<Vector3> vertexNormals,
			int size, int xoffset, int yoffset, float scale, float pixelPerUnit = 0, float heightPixelPerUnit = 0)
		{
			// Only the point count is compared to four here; the next check holds the normals to
			// the same count.
			if (quadPoints.Count != 4)
				throw new ArgumentException("The number of points and normals needs to be four");
			if (quadPoints.Count != vertexNormals.Count)
				throw new ArgumentException("The number of points and normals need to be identical");

			MeshGeometry3D geometry = new MeshGeometry3D()
			{
				Positions = new Vector3Collection(),
				Normals = new Vector3Collection(),
				TextureCoordinates = new Vector2Collection(),
				Indices = new IntCollection(),
				Colors = new Color4Collection()
			};

			for (int i = 0; i < 4; i++)
			{
				geometry.Positions.Add(quadPoints[i] * scale);
				geometry.Normals.Add(vertexNormals[i]);
			}

			// Diffuse coordinates are inset by pixelPerUnit from every edge; with 0 they are
			// (0,1), (1,1), (1,0), (0,0) for vertices 0 to 3.
			geometry.TextureCoordinates.Add(new Vector2(pixelPerUnit, 1 - pixelPerUnit));
			geometry.TextureCoordinates.Add(new Vector2(1 - pixelPerUnit, 1 - pixelPerUnit));
			geometry.TextureCoordinates.Add(new Vector2(1 - pixelPerUnit, pixelPerUnit));
			geometry.TextureCoordinates.Add(new Vector2(pixelPerUnit, pixelPerUnit));

			// pixw is the width of one of size equal cells spread over [heightPixelPerUnit, 1 -
			// heightPixelPerUnit]; size 4 with heightPixelPerUnit 0 gives pixw 0.25.
			float pixw = (1 - heightPixelPerUnit - heightPixelPerUnit) / size;

			// R and G hold the height-texture coordinate of each corner of cell (xoffset,
			// yoffset); B and A are zero. With pixw 0.25, xoffset 1 and yoffset 2 the corners are
			// (0.25,0.75), (0.5,0.75), (0.5,0.5), (0.25,0.5), in the same corner order as the
			// diffuse coordinates.
			geometry.Colors.Add(new Color4(heightPixelPerUnit + xoffset * pixw, heightPixelPerUnit + (yoffset + 1) * pixw, 0, 0));
			geometry.Colors.Add(new Color4(heightPixelPerUnit + (xoffset + 1) * pixw, heightPixelPerUnit + (yoffset + 1) * pixw, 0, 0));
			geometry.Colors.Add(new Color4(heightPixelPerUnit + (xoffset + 1) * pixw, heightPixelPerUnit + (yoffset) * pixw, 0, 0));
			geometry.Colors.Add(new Color4(heightPixelPerUnit + (xoffset) * pixw, heightPixelPerUnit + (yoffset) * pixw, 0, 0));

			geometry.Indices.Add(0);
			geometry.Indices.Add(1);
			geometry.Indices.Add(2);
			geometry.Indices.Add(2);
			geometry.Indices.Add(3);
			geometry.Indices.Add(0);

			return geometry;
		}



		/// <summary>
		/// Shared by both reprojection methods.
		/// </summary>
		private static ProjectionInfo wgsCS = KnownCoordinateSystems.Geographic.World.WGS1984;
		private static ProjectionInfo mercCS = KnownCoordinateSystems.Projected.World.WebMercator;

		/// <summary>
		/// Converts points from WGS84 to Web Mercator; each point's X and Y go to the projection as
		/// first and second coordinate, while Z is copied unchanged from the input point.
		/// </summary>
		public static IList<SimPoint3D> WGStoMERC(IList<SimPoint3D> points)
		{
			var reprojectedPoints = new List<SimPoint3D>(points.Count);

			// DotSpatial takes interleaved x,y pairs and reprojects the array in place, so the
			// same array is read back afterwards.
			double[] xyArray = new double[2 * points.Count];
			double[] zArray = new double[1] { 0 };
			for (int i = 0; i < points.Count; i++)
			{
				xyArray[i * 2] = points[i].X;
				xyArray[i * 2 + 1] = points[i].Y;
			}

			Reproject.ReprojectPoints(xyArray, zArray, wgsCS, mercCS, 0, points.Count);

			for (int i = 0; i < points.Count; i++)
			{
				reprojectedPoints.Add(new SimPoint3D(xyArray[i * 2], xyArray[i * 2 + 1], points[i].Z));
			}

			return reprojectedPoints;
		}

		/// <summary>
		/// Inverse of WGStoMERC with the same interleaving; only X and Y are reprojected, Z is
		/// copied.
		/// </summary>
		public static IList<SimPoint3D> MERCtoWGS(IList<SimPoint3D> points)
		{
			var reprojectedPoints = new List<SimPoint3D>(points.Count);

			double[] xyArray = new double[2 * points.Count];
			double[] zArray = new double[1] { 0 };
			for (int i = 0; i < points.Count; i++)
			{
				xyArray[i * 2] = points[i].X;
				xyArray[i * 2 + 1] = points[i].Y;
			}

			Reproject.ReprojectPoints(xyArray, zArray, mercCS, wgsCS, 0, points.Count);

			for (int i = 0; i < points.Count; i++)
			{
				reprojectedPoints.Add(new SimPoint3D(xyArray[i * 2], xyArray[i * 2 + 1], points[i].Z));
			}

			return reprojectedPoints;
		}

		/// <summary>
		/// Returns the world extent of the single tile at index.Col, index.Row and index.Level in
		/// the schema's coordinate system, through a one-tile BruTile range.
		/// </summary>
		public static Extent ExtentFromIndex(TileIndex index, ITileSchema schema)
		{
			return TileTransform.TileToWorld(new TileRange(index.Col, index.Row), index.Level, schema);
		}
	}
}
