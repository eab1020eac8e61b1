/*
 * Contract for the cat's on-screen side: its position, moving by direction, speed and frame time,
 * resetting to the start, facing, visibility and a teleport event.
 */
using System;
using UnityEngine;

namespace Game
{
    public interface ICatView
    {
        event Action OnTeleport;

        Vector2 Position { get; }

        void Move(Vector2 direction, float speed, float deltaTime);

        void ResetStartPosition();

        void Rotation(bool value);

        void SetActive(bool value);
    }
}
