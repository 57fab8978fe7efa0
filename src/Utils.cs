/*
 * Static helpers for 2D distances and directions, signed angles, ratio normalisation and loading
 * sound clips from Resources.
 */
using UnityEngine;

public class Utils {

    public static float Mag(Vector3 v1, Vector3 v2) {
        // The Vector2 cast drops z, so (3,4,5) and (0,0,0) are 5 apart.
        return ((Vector2)(v1 - v2)).magnitude;
    }

    public static float MagSqr(Vector3 v1, Vector3 v2) {
        return ((Vector2)(v1 - v2)).sqrMagnitude;
    }

    public static Vector3 Nulz(Vector3 v) {
        v.z = 0;
        return v;
    }

    internal static Vector3 Norm(Vector3 v1, Vector3 v2) {
        return Nulz(v1 - v2).normalized;
    }
    public static AudioSource CreateAudioSource(GameObject go, string name) {
        
        AudioSource s = go.AddComponent<AudioSource>();
        s.playOnAwake = false;
        s.clip = Resources.Load("Sounds/" + name) as AudioClip;
        return s;

    }
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n) {
        // Atan2 of the cross product's component along n and the dot product gives -180..180
        // degrees, shifted to 0..360; (1,0) to (0,1) gives 90 + 180 = 270.
        float a = Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg + 180f;
        return (a < 0.0f) ? 360 + a : a;
    }
    public static float AngleSigned(Vector2 v1, Vector2 v2) {
        return AngleSigned(v1, v2, Vector3.forward);
    }

    public static Vector3 SumOne(Vector3 v) {
        float f = v.x + v.y + v.z;
        return new Vector3(v.x / f, v.y / f, v.z / f);
    }

}
