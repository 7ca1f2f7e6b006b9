/*
 * Draws each vertex normal of the attached mesh as a short line, plus a 3-unit diagonal from the
 * origin. OnDrawGizmos runs this on the shared mesh; pressing S sends the same loop through
 * ShowMesh on the instance mesh.
 */
using System;
using UnityEngine;

public class ShowNormal : MonoBehaviour 
{
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            ShowMesh();
        }
        
    }

    void ShowMesh()
    {
        // 显示mesh的法线
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;
        // 这是局部坐标系下的mesh
        for (int i = 0; i < mesh.vertices.Length; i++)
        {
            Vector3 pos = mesh.vertices[i];
            Vector3 normal = mesh.normals[i];
            Gizmos.DrawLine(pos, Vector3.Normalize(normal) * 0.2f + pos);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(Vector3.zero,Vector3.Normalize(Vector3.one) * 3f + Vector3.zero);
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.sharedMesh;
        // 这是局部坐标系下的mesh
        for (int i = 0; i < mesh.vertices.Length; i++) 
        {
            Vector3 pos = mesh.vertices[i];
            Vector3 normal = mesh.normals[i];
            Gizmos.DrawLine(pos, Vector3.Normalize(normal) * 0.2f + pos);
        }
    }
    
} 
