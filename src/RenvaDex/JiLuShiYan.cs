/*
 * Serializable data holding a named observe position with its initial position, rotation and
 * distance.
 */
using System;
using UnityEngine;

namespace RenvaDex
{
    [System.Serializable]
    public class JiLuShiYan
    {
        public string ObservePosName;
        public Vector3 InitPos;
        public Vector3 InitRot;
        public float InitDistance;
    }
}
