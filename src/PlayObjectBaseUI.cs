/*
 * Binds a view to its logic object: OnCreate parents it under BoardParent, Position sets its
 * board-local position, and Init activates it, which marks its pooled copy in use.
 */
using UnityEngine;

namespace BlockBlastTwo
{
    /// <summary>
    /// The view of a PlayObjectBaseLogic, on the view prefab.
    /// </summary>
    public class PlayObjectBaseUI : MonoBehaviour
    {
        public PlayObjectBaseLogic playObject;

        public void OnCreate(PlayObjectBaseLogic po)
        {
            playObject = po;
            transform.SetParent(Board.instance.BoardParent, false);
        }

        public void Init()
        {
            gameObject.SetActive(true);
        }

        public void Position(Vector3 localPosition)
        {
            transform.localPosition = localPosition;
        }
    }
}
