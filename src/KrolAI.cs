/*
 * Reacts to the distance to the Player: closer than 4 units, the mesh is hidden and "Up" is false;
 * from 4 up to 5, the mesh is shown and "Up" is true; at 5 or more, the mesh is shown and "Up" is
 * false.
 */
using UnityEngine;

public class KrolAI : MonoBehaviour
{
    private Animator _Animator;
    private Player _Player;
    [SerializeField]
    SkinnedMeshRenderer _SM;

    void Start()
    {
        _Player = FindObjectOfType<Player>();
        _Animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Does nothing when no Player was found at Start; the lookup is not retried.
        if (_Player == null) { return; }
        float dist = Vector3.Distance(_Player.transform.position, transform.position);
        if (dist < 5)
        {
            if (dist < 4)
            {
                _SM.enabled = false;
                _Animator.SetBool("Up", false);
            }
            else
            {
                _SM.enabled = true;
                _Animator.SetBool("Up", true);
            }
        }
        else
        {
            _SM.enabled = true;
            _Animator.SetBool("Up", false);
        }
    }
}
