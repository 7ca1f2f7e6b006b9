/*
 * Builds 4x4 homogeneous Unity matrices that move points between coordinate frames. Each frame is
 * given as three basis vectors plus an origin. The frame-based methods all go through the
 * two-argument GetTransferMatrix, which yields one frame's local-to-world matrix. The
 * four-argument form combines two such matrices, and the FromDefault/ToDefault helpers pair a
 * frame with the identity frame from DefaultCoordinateSystem. The five-argument form composes
 * translation, per-axis rotation and scale row by row, then logs each part beside a Unity SetTRS
 * reference before returning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransferMatrixUtils
{
    /// <summary>
    /// Basis rows right, up, forward with a zero origin make the two-argument GetTransferMatrix
    /// return the identity, so the helpers below reduce to one frame matrix or its inverse.
    /// </summary>
    public static void DefaultCoordinateSystem(out List<Vector3> list, out Vector3 origin)
    {
        list = new List<Vector3>() { Vector3.right, Vector3.up, Vector3.forward };
        origin = Vector3.zero;
    }

    /// <summary>
    /// Because the default frame's matrix is the identity, the result is the frame matrix itself,
    /// turning list/origin coordinates into default-frame coordinates. Example: default basis with
    /// origin (1,0,0) maps local (0,0,0) to (1,0,0).
    /// </summary>
    public static Matrix4x4 GetTransferMatrixFromDefault(List<Vector3> list, Vector3 origin)
    {
        DefaultCoordinateSystem(out var DefaultList, out var DefaultOrigin);
        return GetTransferMatrix(DefaultList, DefaultOrigin, list, origin);
    }

    /// <summary>
    /// The result is the inverse of the frame matrix, so default-frame coordinates go into
    /// list/origin coordinates. With the default basis and origin (1,0,0), the point (1,0,0) maps
    /// to (0,0,0).
    /// </summary>
    public static Matrix4x4 GetTransferMatrixToDefault(List<Vector3> list, Vector3 origin)
    {
        DefaultCoordinateSystem(out var DefaultList, out var DefaultOrigin);
        return GetTransferMatrix(list, origin, DefaultList, DefaultOrigin);
    }

    /// <summary>
    /// 获取 坐标系1 转变成 坐标系2 的变换矩阵
    /// </summary>
    /// <param name="listV1">坐标系1 坐标基底</param>
    /// <param name="o1">坐标系1 原点</param>
    /// <param name="listV2">坐标系2 坐标基底</param>
    /// <param name="o2">坐标系2 原点</param>
    /// <returns></returns>
    public static Matrix4x4 GetTransferMatrix(List<Vector3> listV1, Vector3 o1, List<Vector3> listV2, Vector3 o2)
    {
        // The product below applies the frame-2 matrix first, as the right-hand factor, lifting
        // frame-2 coordinates to world. This inverse then lowers them into frame-1 coordinates.
        // Swapping the factors or dropping the inversion reverses the direction.
        var InverseMatrix = GetTransferMatrix(listV1, o1).inverse;
        var TransferMatrix = GetTransferMatrix(listV2, o2);
        return InverseMatrix * TransferMatrix;
    }

    /// <summary>
    /// 获取转换矩阵
    /// </summary>
    /// <param name="listV1">源 坐标基底</param>
    /// <param name="SecondPoint">目标 原点</param>
    public static Matrix4x4 GetTransferMatrix(List<Vector3> listV1, Vector3 SecondPoint)
    {
        // Basis vectors a, b, c come from listV1[0..2] and become the matrix rows. The list needs
        // at least three entries, or the indexer throws.
        var ax = listV1[0].x;
        var ay = listV1[0].y;
        var az = listV1[0].z;
        var bx = listV1[1].x;
        var by = listV1[1].y;
        var bz = listV1[1].z;
        var cx = listV1[2].x;
        var cy = listV1[2].y;
        var cz = listV1[2].z;

        var dx = SecondPoint.x;
        var dy = SecondPoint.y;
        var dz = SecondPoint.z;

        // Each row's last entry is minus the dot product of origin d with that basis vector, so
        // this matrix sends a point p to (a·(p−d), b·(p−d), c·(p−d)), its coordinates relative to
        // the frame.
        Vector4[] list = new Vector4[]{
            new Vector4(ax, ay, az, -(dx * ax + dy * ay + dz * az)),
            new Vector4(bx, by, bz, -(dx * bx + dy * by + dz * bz)),
            new Vector4(cx, cy, cz, -(dx * cx + dy * cy + dz * cz)),
            new Vector4(0.0f, 0.0f, 0.0f, 1.0f),
        };
        Matrix4x4 new_Matrix4x4 = new Matrix4x4();
        for (int i = 0; i < list.Length; i++)
        {
            new_Matrix4x4.SetRow(i, list[i]);
        }
        // Inverting turns that into local-to-world. For an orthonormal basis this is the matrix
        // with a, b, c as columns and d as translation.
        return new_Matrix4x4.inverse;
    }

    /// <summary>
    /// 获取转换矩阵
    /// </summary>
    /// <param name="StartPos">源 位置</param>
    /// <param name="EndPos">目标 位置</param>
    /// <param name="StartVec">源 方向</param>
    /// <param name="EndVec">目标 方向</param>
    /// <param name="Scale">缩放</param>
    /// <returns></returns>
    public static Matrix4x4 GetTransferMatrix(Vector3 StartPos, Vector3 EndPos, Vector3 StartVec, Vector3 EndVec, Vector3 Scale)
    {
        // The translation depends only on EndPos − StartPos; the absolute positions play no other
        // role in the result.
        Vector4[] list1 = new Vector4[]{
            new Vector4(1, 0, 0, EndPos.x - StartPos.x),
            new Vector4(0, 1, 0, EndPos.y - StartPos.y),
            new Vector4(0, 0, 1, EndPos.z - StartPos.z),
            new Vector4(0, 0, 0, 1.0f)
        };
        Matrix4x4 Matrix4x4 = new Matrix4x4();
        for (int i = 0; i < list1.Length; i++)
        {
            Matrix4x4.SetRow(i, list1[i]);
        }

        Quaternion q = Quaternion.FromToRotation(StartVec, EndVec);
        Vector3 angles = q.eulerAngles;
        // Each angle is the signed angle about that axis between the two directions projected onto
        // the plane normal to that axis, so it lies between -180 and 180. If a projection is zero,
        // Vector3.SignedAngle yields 0.
        angles.x = Vector3.SignedAngle(Vector3.ProjectOnPlane(StartVec, Vector3.right), Vector3.ProjectOnPlane(EndVec, Vector3.right), Vector3.right);
        // Example: StartVec = forward and EndVec = right give angles (0, 90, 0). The x and z
        // projections of one vector are zero, and Unity's cross(forward, right) is up, so the y
        // angle is positive.
        angles.y = Vector3.SignedAngle(Vector3.ProjectOnPlane(StartVec, Vector3.up), Vector3.ProjectOnPlane(EndVec, Vector3.up), Vector3.up);
        angles.z = Vector3.SignedAngle(Vector3.ProjectOnPlane(StartVec, Vector3.forward), Vector3.ProjectOnPlane(EndVec, Vector3.forward), Vector3.forward);

        // The X rotation is built from angles.x here. Y and Z follow below in the same way.
        float x = angles.x;
        // The angle is in degrees from Vector3.SignedAngle and is scaled before Math.Cos and
        // Math.Sin, which take radians.
        float cos_x = (float)Math.Cos(0.0174532923847f * x);
        float sin_x = (float)Math.Sin(0.0174532923847f * x);
        Vector4[] list2 = new Vector4[] {
            new Vector4(1, 0, 0, 0),
            new Vector4(0, cos_x, -sin_x, 0),
            new Vector4(0, sin_x, cos_x, 0),
            new Vector4(0, 0, 0, 1)
        };
        Matrix4x4 Matrix4x4_cos_x_sin_x = new Matrix4x4();
        for (int i = 0; i < list2.Length; i++)
        {
            Matrix4x4_cos_x_sin_x.SetRow(i, list2[i]);
        }

        // Here sin sits at +row 0 and −row 2. For the example's 90 degrees, this matrix maps
        // forward (0,0,1) to right (1,0,0).
        float y = angles.y;
        float cos_y = (float)Math.Cos(0.0174532923847f * y);
        float sin_y = (float)Math.Sin(0.0174532923847f * y);
        Vector4[] list3 = new Vector4[] {
            new Vector4(cos_y, 0, sin_y, 0),
            new Vector4(0, 1, 0, 0),
            new Vector4(-sin_y, 0, cos_y, 0),
            new Vector4(0, 0, 0, 1)
        };
        Matrix4x4 Matrix4x4_cos_y_sin_y = new Matrix4x4();
        for (int i = 0; i < list3.Length; i++)
        {
            Matrix4x4_cos_y_sin_y.SetRow(i, list3[i]);
        }

        float z = angles.z;
        float cos_z = (float)Math.Cos(0.0174532923847f * z);
        float sin_z = (float)Math.Sin(0.0174532923847f * z);
        Vector4[] list4 = new Vector4[] {
            new Vector4(cos_z, -sin_z, 0, 0),
            new Vector4(sin_z, cos_z, 0, 0),
            new Vector4(0, 0, 1, 0),
            new Vector4(0, 0, 0, 1)
        };
        Matrix4x4 Matrix4x4_cos_z_sin_z = new Matrix4x4();
        for (int i = 0; i < list4.Length; i++)
        {
            Matrix4x4_cos_z_sin_z.SetRow(i, list4[i]);
        }

        // A diagonal scale matrix. Any zero component makes the whole returned transform
        // non-invertible.
        Vector4[] list5 = new Vector4[] {
            new Vector4( Scale.x, 0, 0, 0),
            new Vector4(0, Scale.y, 0, 0),
            new Vector4(0, 0, Scale.z, 0),
            new Vector4(0, 0, 0, 1)
        };
        Matrix4x4 Matrix4x4_Scale = new Matrix4x4();
        for (int i = 0; i < list5.Length; i++)
        {
            Matrix4x4_Scale.SetRow(i, list5[i]);
        }

        // Unity matrices act on column vectors, so the rightmost factor applies first: Z rotation,
        // then X, then Y.
        var A = Matrix4x4_cos_y_sin_y * Matrix4x4_cos_x_sin_x * Matrix4x4_cos_z_sin_z;
        // A point is scaled, rotated, then translated. In the example, with Scale one and EndPos −
        // StartPos = (1,2,3), a point p maps to Ry(90)·p + (1,2,3).
        var transform_Matrix4x4 = Matrix4x4 * A * Matrix4x4_Scale;



        // The SetTRS matrices from here to the return exist only to be logged beside each
        // hand-built part. They do not affect the result, but every call writes all these entries
        // to the Unity console.
        Matrix4x4 testMatrix4_Scale = new Matrix4x4();
        testMatrix4_Scale.SetTRS(Vector3.zero, Quaternion.Euler(Vector3.zero), new Vector3(Scale.x, Scale.y, Scale.z));
        Debug.Log("---------------------------\n");
        Debug.Log("测试缩放：\n" + Matrix4x4_Scale.ToString("0.00"));
        Debug.Log("参照：\n" + testMatrix4_Scale.ToString("0.00"));

        Matrix4x4 testMatrix4_Pos = new Matrix4x4();
        testMatrix4_Pos.SetTRS(EndPos - StartPos, Quaternion.Euler(Vector3.zero), Vector3.one);
        Debug.Log("---------------------------\n");
        Debug.Log("测试平移：\n" + Matrix4x4.ToString("0.00"));
        Debug.Log("参照：\n" + testMatrix4_Pos.ToString("0.00"));

        Matrix4x4 testMatrix4_x = new Matrix4x4();
        testMatrix4_x.SetTRS(Vector3.zero, Quaternion.AngleAxis(x, Vector3.right), Vector3.one);
            
        Debug.Log("---------------------------\n");
        Debug.Log("测试旋转矩阵X：\n" + Matrix4x4_cos_x_sin_x.ToString("0.00"));
        Debug.Log("参照：\n" + testMatrix4_x.ToString("0.00"));

        Matrix4x4 testMatrix4_y = new Matrix4x4();
        testMatrix4_y.SetTRS(Vector3.zero, Quaternion.AngleAxis(y, Vector3.up), Vector3.one);
        Debug.Log("---------------------------\n");
        Debug.Log("测试旋转矩阵Y：\n" + Matrix4x4_cos_y_sin_y.ToString("0.00"));
        Debug.Log("参照：\n" + testMatrix4_y.ToString("0.00"));

        Matrix4x4 testMatrix4_z = new Matrix4x4();
        testMatrix4_z.SetTRS(Vector3.zero, Quaternion.AngleAxis(z, Vector3.forward), Vector3.one);
        Debug.Log("---------------------------\n");
        Debug.Log("测试旋转矩阵Z：\n" + Matrix4x4_cos_z_sin_z.ToString("0.00"));
        Debug.Log("参照：\n" + testMatrix4_z.ToString("0.00"));

        Debug.Log("---------------------------\n");



        Matrix4x4 testMatrix4 = new Matrix4x4();
        // This reference uses Unity's own Euler order, so it can differ from transform_Matrix4x4.
        testMatrix4.SetTRS(EndPos - StartPos, Quaternion.Euler(angles), new Vector3(Scale.x, Scale.y, Scale.z));

        Debug.Log("变换矩阵 : \n" + transform_Matrix4x4.ToString("0.00"));
        Debug.Log("参照矩阵 : \n" + testMatrix4.ToString("0.00"));
        return transform_Matrix4x4;
    }
}
