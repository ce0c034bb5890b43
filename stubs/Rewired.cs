// Stand-in for Rewired: players and their buttons and axes, whose state the host sets as a device
// would, and the attributes on the generated constants.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        private readonly Dictionary<int, bool> _buttons = new();
        private readonly Dictionary<int, int> _downFrames = new();
        private readonly Dictionary<int, float> _axes = new();

        public bool GetButton(int actionId) => _buttons.TryGetValue(actionId, out bool held) && held;
        public bool GetButtonDown(int actionId) => GetButton(actionId) && _downFrames.TryGetValue(actionId, out int f) && f == Time.frameCount;
        public float GetAxis(int actionId) => _axes.TryGetValue(actionId, out float value) ? value : 0f;

        /// <summary>
        /// The device side: a press reads as down during the next frame.
        /// </summary>
        public void SetButton(int actionId, bool held)
        {
            if (held && !GetButton(actionId))
            {
                _downFrames[actionId] = Time.frameCount + 1;
            }
            _buttons[actionId] = held;
        }

        public void SetAxis(int actionId, float value) => _axes[actionId] = value;
    }

    public static class ReInput
    {
        public static PlayerHelper players { get; } = new();

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> _players = new();

            public Player GetPlayer(int playerId)
            {
                // Any id gets a new, empty player here, unlike Rewired, where GetPlayer gives null
                // for a player id that is not defined.
                if (!_players.TryGetValue(playerId, out Player player))
                {
                    player = new Player();
                    _players[playerId] = player;
                }
                return player;
            }
        }
    }
}

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfoAttribute : Attribute
    {
        public string friendlyName;
    }
}
