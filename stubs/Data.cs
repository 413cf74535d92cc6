// Stand-in for the game program that loads the scripts in src/: the maps of a scene, one value a
// tile. Each kind holds the values of its range; a value outside it is stored at the nearest end.
using System;
using System.Collections.Generic;

namespace Ecosim.SceneData
{
    public abstract class Data
    {
        public delegate void ProcessNotZeroCallback(int x, int y, int val, object data);

        public readonly int width;
        public readonly int height;
        /// <summary>Set when a value changes; the game resets it once a year.</summary>
        public bool hasChanged;

        protected readonly float[] values;
        private readonly float max;

        protected Data(Scene scene, float max)
        {
            width = scene.width;
            height = scene.height;
            values = new float[width * height];
            this.max = max;
        }

        public int Get(int x, int y) => (int)values[y * width + x];

        public int Get(Coordinate c) => Get(c.x, c.y);

        public void Set(int x, int y, int val) => Store(y * width + x, Math.Clamp(val, 0, max));

        public void Set(Coordinate c, int val) => Set(c.x, c.y, val);

        protected void Store(int index, float val)
        {
            if (values[index] != val)
            {
                values[index] = val;
                hasChanged = true;
            }
        }

        /// <summary>The tiles that are not zero, row by row, as they were when it was called.</summary>
        public IEnumerable<ValueCoordinate> EnumerateNotZero()
        {
            var result = new List<ValueCoordinate>();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int v = Get(x, y);
                    if (v != 0)
                    {
                        result.Add(new ValueCoordinate(x, y, v));
                    }
                }
            }
            return result;
        }

        public void ProcessNotZero(ProcessNotZeroCallback callback, object data)
        {
            foreach (var c in EnumerateNotZero())
            {
                callback(c.x, c.y, c.v, data);
            }
        }

        public void Clear()
        {
            for (int i = 0; i < values.Length; i++)
            {
                Store(i, 0);
            }
        }

        public void CopyTo(Data other)
        {
            for (int i = 0; i < values.Length; i++)
            {
                other.Store(i, Math.Min(values[i], other.max));
            }
        }

        public void CopyFrom(Data other) => other.CopyTo(this);
    }

    public class SparseBitMap1 : Data
    {
        public SparseBitMap1(Scene scene) : base(scene, 1) { }
    }

    public class SparseBitMap8 : Data
    {
        public SparseBitMap8(Scene scene) : base(scene, 255) { }
    }

    public class BitMap8 : Data
    {
        public BitMap8(Scene scene) : base(scene, 255) { }

        /// <summary>
        /// One pass that raises each tile's four neighbours to at least its value less one. Returns
        /// whether any tile changed, so calling it until it returns false spreads every value as a
        /// distance that falls by one a tile.
        /// </summary>
        public bool Propagate()
        {
            bool changed = false;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int spread = Get(x, y) - 1;
                    if (spread <= 0)
                    {
                        continue;
                    }
                    changed |= Raise(x - 1, y, spread);
                    changed |= Raise(x + 1, y, spread);
                    changed |= Raise(x, y - 1, spread);
                    changed |= Raise(x, y + 1, spread);
                }
            }
            return changed;
        }

        private bool Raise(int x, int y, int val)
        {
            if (x < 0 || y < 0 || x >= width || y >= height || Get(x, y) >= val)
            {
                return false;
            }
            Set(x, y, val);
            return true;
        }
    }

    public class BitMap16 : Data
    {
        public BitMap16(Scene scene) : base(scene, 65535) { }
    }

    public class HeightMap : Data
    {
        public HeightMap(Scene scene) : base(scene, float.MaxValue) { }

        public float GetHeight(int x, int y) => values[y * width + x];

        public void SetHeight(int x, int y, float height) => Store(y * width + x, height);
    }
}
