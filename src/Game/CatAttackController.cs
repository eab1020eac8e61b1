/*
 * Runs every frame through Zenject's ITickable. On a left-mouse press while the cat is alive, it
 * turns the cursor into a world point and makes the cat attack from the view's position toward
 * that point.
 */
using Game.UI;
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class CatAttackController : ITickable // берёт позицию кота из сцены и направление выстрела у курсора
    {
        private readonly ICat _cat;
        private readonly ICatView _catView;
        private readonly Camera _camera;

        public CatAttackController(ICat cat, ICatView catView, Camera camera)
        {
            _cat = cat;
            _catView = catView;
            _camera = camera;
        }
        
        public void Tick()
        {
            if (!_cat.IsAlive)
                return;

            if (!Input.GetMouseButtonDown(0))
                return;
            
            Vector3 mousePosition = Input.mousePosition;
            
            // ScreenToWorldPoint needs a distance from the camera. Using the camera's |z| puts the
            // point on the z = 0 plane when the camera looks along the z axis.
            mousePosition.z = Mathf.Abs(_camera.transform.position.z);
            
            Vector3 worldMousePosition = _camera.ScreenToWorldPoint(mousePosition);

            Vector2 currentCatPosition = _catView.Position;

            Vector2 fireDirection = (Vector2)worldMousePosition - currentCatPosition;

            // A click right on the cat gives a zero vector, which has no direction, so no shot is
            // fired.
            if (fireDirection.sqrMagnitude <= Mathf.Epsilon)
                return;

            fireDirection.Normalize();

            _cat.Attack(currentCatPosition, fireDirection);
        }
    }
}
