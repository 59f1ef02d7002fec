// Stand-in of Unity's Transform and RectTransform, for running the game's scripts here: a 2D hierarchy
// of positions, rotations about z and scales. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float angle; // rotation about z, in degrees, in the parent's space
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 world = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => up is null ? this : up.root;

        public Vector3 position
        {
            get => up is null ? localPosition : up.ToWorld(localPosition);
            set => localPosition = up is null ? value : up.ToLocal(value);
        }

        // The x axis of the object; the parents here carry no rotation of their own.
        public Vector3 right { set => angle = MathF.Atan2(value.y, value.x) * 180f / MathF.PI; }

        public void Translate(Vector3 translation) => position += translation;

        internal Vector3 lossyScale => up is null ? localScale : Vector3.Scale(localScale, up.lossyScale);

        // A parent flipped by a negative x scale mirrors the rotation of its children.
        float turn => up is object && up.localScale.x < 0 ? -angle : angle;

        Vector3 ToWorld(Vector3 point)
        {
            Vector3 p = localPosition + Turn(Vector3.Scale(localScale, point), turn);
            return up is null ? p : up.ToWorld(p);
        }

        Vector3 ToLocal(Vector3 world)
        {
            Vector3 p = Turn((up is null ? world : up.ToLocal(world)) - localPosition, -turn);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = MathF.Cos(degrees * MathF.PI / 180f), sin = MathF.Sin(degrees * MathF.PI / 180f);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public struct Rect
    {
        public float width;
    }
}
