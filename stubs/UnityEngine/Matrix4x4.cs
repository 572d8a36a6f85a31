// Stand-in for the Unity engine: Matrix4x4, a column-vector affine matrix (mRowColumn fields as in Unity).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4
	{
		internal float m00, m10, m20, m30;
		internal float m01, m11, m21, m31;
		internal float m02, m12, m22, m32;
		internal float m03, m13, m23, m33;

		// Translation, then rotation, then scale applied to a point: p' = pos + q * (s * p).
		internal static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * new Vector3(s.x, 0f, 0f);
			Vector3 y = q * new Vector3(0f, s.y, 0f);
			Vector3 z = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m;
			m.m00 = x.x; m.m10 = x.y; m.m20 = x.z; m.m30 = 0f;
			m.m01 = y.x; m.m11 = y.y; m.m21 = y.z; m.m31 = 0f;
			m.m02 = z.x; m.m12 = z.y; m.m22 = z.z; m.m32 = 0f;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z; m.m33 = 1f;
			return m;
		}

		// The sixteen values column after column, as the fields are laid out.
		float[] Values()
		{
			return new[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			float[] x = a.Values(), y = b.Values(), r = new float[16];
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					for (int k = 0; k < 4; k++)
						r[row + col * 4] += x[row + k * 4] * y[k + col * 4];
			Matrix4x4 m;
			m.m00 = r[0]; m.m10 = r[1]; m.m20 = r[2]; m.m30 = r[3];
			m.m01 = r[4]; m.m11 = r[5]; m.m21 = r[6]; m.m31 = r[7];
			m.m02 = r[8]; m.m12 = r[9]; m.m22 = r[10]; m.m32 = r[11];
			m.m03 = r[12]; m.m13 = r[13]; m.m23 = r[14]; m.m33 = r[15];
			return m;
		}

		// The point moved by the affine part (the bottom row is taken as 0, 0, 0, 1).
		internal Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}
