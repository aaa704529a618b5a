/*
 * Drifts a sky texture with the world wind and eases the material's alpha and color. Each frame
 * the texture offset grows by wind × deltaTime × 0.001 and is wrapped into -1..1. The alpha moves
 * toward _Alpha at 0.1 per second, and the color blends toward the cloud color for the current
 * Hour. A WorldController must exist in the scene.
 */
using UnityEngine;

public class AtmosphereSky : MonoBehaviour
{
    WorldController _WorldController;
    MeshRenderer _MR;
    public float _Alpha;
    float alpha;
    Vector2 Offset;
    float _ReduxeSpeed = 0.001f;

    void Start()
    {
        _MR = GetComponent<MeshRenderer>();
        _WorldController = FindObjectOfType<WorldController>();
    }

    void Update()
    {
        Offset += _WorldController._Wind * Time.deltaTime * _ReduxeSpeed;
        // A whole-unit shift keeps the offset bounded. Example: x = 1.0004 becomes 0.0004.
        if (Offset.x > 1)
            Offset.x -= 1;
        if (Offset.x < -1)
            Offset.x += 1;
        if (Offset.y > 1)
            Offset.y -= 1;
        if (Offset.y < -1)
            Offset.y += 1;
        _MR.materials[0].SetTextureOffset("_Main", Offset);
        // A full change from 0 to 1 takes 10 seconds.
        alpha = Mathf.MoveTowards(alpha, _Alpha, Time.deltaTime * 0.1f);
        SetAlpha();
        // Hour is used as an index, so the color array needs an entry for every hour value it can
        // take.
        _MR.materials[0].SetColor("_Color", Color.Lerp(_MR.materials[0].GetColor("_Color"), _WorldController._ColorOfPizdecCloud[_WorldController.Hour], Time.deltaTime * 0.1f));
    }

    public void SetAlpha()
    {
        _MR.material.SetFloat("_Alpha", alpha);
    }
}
