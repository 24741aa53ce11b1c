/*
 * Animates a triangular beam that widens from zero to a full cone angle, holds, then narrows back,
 * keeping a mesh and a 2D collider on the same triangle. Fire records the start time, activates
 * the object and starts audio at zero volume. Update derives the phase from elapsed time and fades
 * the volume along with the angle. After all three phases it raises OnBeamFinished, stops the
 * audio and deactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D))]
public class Beam : MonoBehaviour
{
    

    //runtime
    double start_time;
    private MeshFilter my_mesh_filter_;
    MeshFilter my_mesh_filter
    {
        get
        {
            // Fetches the component on first access and caches it; the collider and audio source
            // properties below follow the same pattern.
            return my_mesh_filter_ ?? (my_mesh_filter_ = GetComponent<MeshFilter>());
        }
    }
    Mesh my_mesh;
    Material my_material;
    private PolygonCollider2D poly_collider2d_;
    private PolygonCollider2D poly_collider2d
    {
        get
        {
            return poly_collider2d_ ?? (poly_collider2d_ = GetComponent<PolygonCollider2D>());
        }
    }
    private AudioSource my_audio_source_;
    private AudioSource my_audio_source
    {
        get
        {
            return my_audio_source_ ?? (my_audio_source_ = GetComponent<AudioSource>());
        }
    }

    bool shooting = false;

    //inspector
    public float range_or_fire = 10f;
    public float angle_deg_of_fire = 22.5f;
    public float time_of_fire = 2f;
    public float time_of_deployment = 1f;
    public Color color = Color.red;
    public float sound_volume = 1.0f;
    public event VoidEventHandler OnBeamFinished;

    #region class methods
    public void Fire()
    {
        start_time = Time.time;
        shooting = true;
        gameObject.SetActive(true);
        // Starts silent so the deployment phase can ramp the volume up from zero.
        my_audio_source.volume = 0;
        my_audio_source.Play();
    }
    #endregion

    #region unity
    void Start()
    {
        my_mesh = new Mesh();
        my_mesh_filter.mesh = my_mesh;
        my_mesh.vertices = new Vector3[] { new Vector3(), new Vector3(), new Vector3() };
        my_mesh.triangles = new int[] { 0, 1, 2 };
        my_mesh.colors = new Color[] { color, color, color };
        my_material = GetComponent<MeshRenderer>().material;
        my_material.color = color;
    }

    void Update()
    {
        if(shooting)
        {
            double time = Time.time - start_time;
            if (time < time_of_deployment)
            {
                // With the defaults (deployment 1s, angle 22.5), at 0.5s the angle is 11.25
                // degrees and the volume is half of sound_volume.
                float current_angle = (float)(time / time_of_deployment) * angle_deg_of_fire;
                SetBeamPolygon(range_or_fire, current_angle);
                my_audio_source.volume = ((float)(time / time_of_deployment)) * sound_volume;
            }
            else if (time < time_of_deployment + time_of_fire)
            {
                //do nothing
            }
            else if (time < time_of_deployment + time_of_fire + time_of_deployment)
            {
                // Phases end at 1s, 3s and 4s with the defaults; at 3.25s retraction_time is 0.25,
                // giving an angle of 16.875 degrees.
                double retraction_time = time - (time_of_deployment + time_of_fire);
                float current_angle = (float)(1 - (retraction_time / time_of_deployment)) * angle_deg_of_fire;
                SetBeamPolygon(range_or_fire, current_angle);
                my_audio_source.volume = (1.0f - ((float)(retraction_time / time_of_deployment))) * sound_volume;
            }
            else
            {
                // Subscribers run before the object is deactivated.
                if (OnBeamFinished != null)
                {
                    OnBeamFinished();
                }
                my_audio_source.Stop();
                // Once inactive, Update no longer runs until Fire reactivates the object.
                gameObject.SetActive(false);
                shooting = false;
            }
        }
    }
    #endregion

    #region private
    void SetBeamPolygon(float length, float angle_deg) //Note, angle_deg = full angle (not half)
    {
        float forward_position = transform.position.z;

        // Holds the tangent of half the full angle, so each side vertex sits length * tan(half
        // angle) off the axis: at 22.5 degrees and length 10 that is about ±1.99.
        float HalfTheta = Mathf.Tan(angle_deg * Mathf.Deg2Rad / 2);
        // The apex sits at the mesh origin and the open end spans x = length; all three vertices
        // share the transform's world z.
        Vector3[] verts = { new Vector3(0, 0, forward_position),
            new Vector3(length, length *  HalfTheta,forward_position), 
            new Vector3(length, -length * HalfTheta, forward_position)};
        my_mesh.vertices = verts;

        // Uses only x and y of the same vertices, so the hit area matches the drawn triangle.
        poly_collider2d.points = new Vector2[] { verts[0], verts[1], verts[2] };
        my_mesh.RecalculateBounds();
        my_mesh.RecalculateNormals();
    }
    #endregion
}
