/*
 * Builds a pool of count particles from the prefab in Start, all sharing one animation instance
 * and this rect as their area. SpawnParticle then starts the first idle particle, if any, and
 * schedules its own next call through a LeanTween delayed call.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIParticleAnimator : MonoBehaviour
{
	public int count = 6;
	public GameObject particlePrefab;
	public float spawnTime = 0.2f;
	public float randomSpawnRange = 2f;
	[System.NonSerialized]
	public RectTransform rectTransform;
	private UIParticle[] particles;
	public UIParticleAnimationType type;
	private IUParticleAnimation animation;
	
	void Start () 
	{
		particles = new UIParticle[count];
		rectTransform = GetComponent<RectTransform>();
		animation = UIParticleAnimationFactory.getAnimation(type);

		for (int i = 0; i < count; i++) 
		{
			GameObject go = (GameObject)GameObject.Instantiate(particlePrefab, Vector3.zero, Quaternion.identity);
			UIParticle p = new UIParticle();
			p.Init(go, rectTransform.rect, this, animation);
			particles[i] = p;
		}

		SpawnParticle ();
	}

	void SpawnParticle()
	{
		for (int i = 0; i < count; i++) 
		{
			if (!particles[i].isAnimating)
			{
				particles[i].Animate();
				break;
			}
		}

		// The next spawn comes after spawnTime plus a random extra up to randomSpawnRange, so 0.2
		// to 2.2 seconds with the defaults. When every particle is busy, nothing starts but the
		// call still reschedules.
		LeanTween.delayedCall(gameObject, spawnTime + Random.Range(0,randomSpawnRange), SpawnParticle);
	}

    void OnDestroy()
    {
		// Cancelling the tweens on this object stops the self-rescheduling spawn chain before the
		// pool is destroyed.
		LeanTween.cancel (gameObject);

		if (particles == null)
        {
            return;
        }
		for (int i = 0; i < count; i++) 
		{
            if(particles[i] != null)
            {
                particles[i].Destroy();
                particles[i] = null;
            }
		}
        particles = null;
    }
}
