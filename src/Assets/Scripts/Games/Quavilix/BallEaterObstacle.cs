using UnityEngine;

public class BallEaterObstacle : MonoBehaviour
{
    public GameObject Body;
    public AudioClip explosionSFX;

    public void Explode()
    {
        Body.SetActive(false);
        Singleton<GameManager>.Instance.PlayFx(explosionSFX);
    }

    public void ClearAfterExplosion()
    {
        Destroy(gameObject);
    }
}
