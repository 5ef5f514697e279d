// Stand-in for the XNA Framework 3.1: vectors, matrices and maths, computed for real through
// System.Numerics. Only the members that the game calls are here.
using System;
using Numerics = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Helpers for angles and ranges.
    /// </summary>
    public static class MathHelper
    {
        public const float TwoPi = (float)(Math.PI * 2);

        public static float ToRadians(float degrees)
        {
            return (float)(degrees * Math.PI / 180.0);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    /// <summary>
    /// A two component vector.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public static Vector2 Zero
        {
            get { return new Vector2(); }
        }

        public static Vector2 operator -(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X - value2.X, value1.Y - value2.Y);
        }
    }

    /// <summary>
    /// A three component vector.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public Vector3(Vector2 value, float z)
            : this(value.X, value.Y, z)
        {
        }

        public static Vector3 Zero
        {
            get { return new Vector3(); }
        }

        public static Vector3 Up
        {
            get { return new Vector3(0, 1, 0); }
        }

        /// <summary>
        /// Transforms a position: the matrix's translation applies.
        /// </summary>
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return From(Numerics.Vector3.Transform(position.ToNumerics(), matrix.m));
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
        }

        public static Vector3 operator -(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
        }

        public override string ToString()
        {
            return string.Format("{{X:{0} Y:{1} Z:{2}}}", this.X, this.Y, this.Z);
        }

        internal Numerics.Vector3 ToNumerics()
        {
            return new Numerics.Vector3(this.X, this.Y, this.Z);
        }

        internal static Vector3 From(Numerics.Vector3 value)
        {
            return new Vector3(value.X, value.Y, value.Z);
        }
    }

    /// <summary>
    /// A four component vector.
    /// </summary>
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.W = w;
        }
    }

    /// <summary>
    /// A 4x4 matrix for row vectors, as System.Numerics keeps it.
    /// </summary>
    public struct Matrix
    {
        /// <summary>
        /// XNA's Matrix exposes its sixteen elements as public fields M11 to M44, but this stub
        /// keeps them only in an internal System.Numerics Matrix4x4, so code outside its assembly
        /// cannot read or set single elements.
        /// </summary>
        internal Numerics.Matrix4x4 m;

        private Matrix(Numerics.Matrix4x4 m)
        {
            this.m = m;
        }

        public static Matrix Identity
        {
            get { return new Matrix(Numerics.Matrix4x4.Identity); }
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(Numerics.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(),
                cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio,
            float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(Numerics.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio,
                nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix CreateRotationX(float radians)
        {
            return new Matrix(Numerics.Matrix4x4.CreateRotationX(radians));
        }

        public static Matrix CreateRotationY(float radians)
        {
            return new Matrix(Numerics.Matrix4x4.CreateRotationY(radians));
        }

        public static Matrix CreateRotationZ(float radians)
        {
            return new Matrix(Numerics.Matrix4x4.CreateRotationZ(radians));
        }

        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            return new Matrix(Numerics.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix CreateScale(float scale)
        {
            return new Matrix(Numerics.Matrix4x4.CreateScale(scale));
        }

        public static Matrix CreateScale(Vector3 scales)
        {
            return new Matrix(Numerics.Matrix4x4.CreateScale(scales.ToNumerics()));
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(Numerics.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return new Matrix(matrix1.m * matrix2.m);
        }
    }

    /// <summary>
    /// An integer rectangle.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }
    }
}
