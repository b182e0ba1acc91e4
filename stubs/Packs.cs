// Stand-ins for the outside asset packs that the scripts call, written from their callers only:
// Realistic Car Controller (RCC_CarControllerV3, RCC_Camera, RCC_Chassis), the cinematic MotionBlur
// image effect, and EZ Camera Shake (CameraShaker, CameraShakeInstance). Driving the car is the vehicle
// physics' part: the host gives the car its forward speed through its Rigidbody.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public Rigidbody rigid;
    public float steerInput;
    public bool canControl = true;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }
}

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { Behind, WHEEL }
    public CameraMode cameraMode = CameraMode.Behind;
}

public class RCC_Chassis : MonoBehaviour { }

namespace UnityStandardAssets.CinematicEffects
{
    /// <summary>An image effect: nothing to do without a renderer.</summary>
    public class MotionBlur : MonoBehaviour { }
}

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public Vector3 PositionInfluence, RotationInfluence;
        internal float magnitude, roughness, fadeIn, fadeOut, age;

        // Strength rises over the fade-in, then falls to nothing over the fade-out.
        internal float Strength => age < fadeIn ? age / fadeIn : Mathf.Clamp01(1 - (age - fadeIn) / fadeOut);
        internal bool Done => age >= fadeIn + fadeOut;
    }

    /// <summary>While a shake lasts, its object is moved off its rest place and turned, then put back.</summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 restPosition;
        Quaternion restRotation;

        void Awake()
        {
            Instance = this;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0)
            {
                restPosition = transform.position;
                restRotation = transform.rotation;
            }
            var shake = new CameraShakeInstance { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime };
            shakes.Add(shake);
            return shake;
        }

        void Update()
        {
            if (shakes.Count == 0)
            {
                return;
            }
            Vector3 move = Vector3.zero, turn = Vector3.zero;
            foreach (var s in shakes)
            {
                s.age += Time.deltaTime;
                float t = s.age * s.roughness, amount = s.magnitude * s.Strength;
                // Smooth noise in -1..1 on each axis; roughness sets how fast it changes.
                var n = new Vector3(MathF.Sin(t * 7.1f + 0.3f), MathF.Sin(t * 5.3f + 1.7f), MathF.Sin(t * 6.7f + 2.9f)) * amount;
                move = move + new Vector3(n.x * s.PositionInfluence.x, n.y * s.PositionInfluence.y, n.z * s.PositionInfluence.z);
                turn = turn + new Vector3(n.x * s.RotationInfluence.x, n.y * s.RotationInfluence.y, n.z * s.RotationInfluence.z);
            }
            shakes.RemoveAll(s => s.Done);
            bool still = shakes.Count == 0;
            transform.position = still ? restPosition : restPosition + move;
            transform.rotation = still ? restRotation : restRotation * Quaternion.Euler(turn);
        }
    }
}
