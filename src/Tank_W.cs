/*
 * Holds inspector-set data for one tank model: arrays of damage, speed and hit point values,
 * sounds, renderers, textures, and turret, gun and bullet transforms.
 */
using UnityEngine;

public class Tank_W : MonoBehaviour {

    public float[] dmg;
    public float[] speed;
    public float[] hp;
    public string info;
    public AudioSource shootSound;//Sound
	public AudioSource engineSound;//Sound
	public Renderer[] renders;
    public Texture[] textures;
    public Transform top;
    public Transform gun;
    public Transform bullet;
    public ParticleSystem shoot;
	public Renderer[] trackTexture;
}
