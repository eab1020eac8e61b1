/*
 * On every physics step while the cat is alive, reads the raw movement axes, turns the view to
 * face the horizontal input, and asks the view to move using the cat's current MoveSpeed and the
 * fixed time step.
 */
using UnityEngine;
using Zenject;

namespace Game
{
    public class CatMoveController : IFixedTickable// берёт направление движения из инпута, делает вызов к методу передвижение и говорит на какой угол разворачивать кота
    {
        private readonly ICat _cat;
        private readonly ICatView _catView;
        
        private IFixedTickable _fixedTickableImplementation;

        public CatMoveController(ICat cat, ICatView catView)
        {
            _cat = cat;
            _catView = catView;
        }
        
        public void FixedTick()
        {
            if (!_cat.IsAlive)
                return;

            // Raw axes give -1, 0 or 1 with no smoothing; the vector is passed on as read, so a
            // diagonal has length about 1.41.
            Vector2 moveDirection = new Vector2(
                Input.GetAxisRaw("Horizontal"),
                Input.GetAxisRaw("Vertical")
            );
            
            // Rotation(true) is used for leftward input, and zero horizontal input keeps the last
            // facing.
            if (moveDirection.x > 0) //LookingRight
                _catView.Rotation(false);
            else if (moveDirection.x < 0)
                _catView.Rotation(true);

            _catView.Move(
                moveDirection,
                _cat.MoveSpeed,
                Time.fixedDeltaTime
            );
        }
    }
}
