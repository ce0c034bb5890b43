/*
 * Reads one game player's input from Rewired. PlayerInput looks up the Rewired player by the
 * Player's Index to read the movement axes, and binds the Action1 button to that same player.
 * RewiredButton polls one action across any number of Rewired players and counts it as pressed if
 * any of them presses it. Its Update must run every frame for OnDown and OnUp to fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// A player's actions, read from that player's Rewired buttons. Without a player nothing is
    /// ever pressed.
    /// </summary>
    public class PlayerInput
    {
        public PlayerInput(Player player)
        {
            // A null player leaves both RewiredPlayer and Action1's player list empty, so Movement
            // is zero and the button never reads pressed.
            RewiredPlayer = player != null ? ReInput.players.GetPlayer(player.Index) : null;
            Action1.Init(player, RewiredConsts.Action.Action1);
        }

        public Rewired.Player RewiredPlayer { get; }
        public RewiredButton Action1 { get; } = new();

        /// <summary>
        /// The two axes are passed through as they are, with no normalising or dead zone applied
        /// here.
        /// </summary>
        public Vector2 Movement => RewiredPlayer == null
            ? Vector2.zero
            : new Vector2(RewiredPlayer.GetAxis(RewiredConsts.Action.MovementHorizontal), RewiredPlayer.GetAxis(RewiredConsts.Action.MovementVertical));

        public void Update()
        {
            Action1.Update();
        }
    }

    /// <summary>
    /// One Rewired button action: Pressed in the frame it goes down, Value while held, OnDown and
    /// OnUp as the held state changes in Update.
    /// </summary>
    public class RewiredButton : IRewiredInput
    {
        private readonly List<Rewired.Player> _rewiredPlayers = new();
        private int _actionId;
        /// <summary>
        /// The held state seen by the last Update; comparing Value against it turns polling into
        /// single down and up events.
        /// </summary>
        private bool _held;

        public bool Pressed => _rewiredPlayers.Any(p => p.GetButtonDown(_actionId));
        public bool Value => _rewiredPlayers.Any(p => p.GetButton(_actionId));

        public event Action OnDown;
        public event Action OnUp;

        public void Init(Player rewiredPlayer, int actionId)
        {
            _actionId = actionId;
            // Init replaces any players added earlier instead of adding to them.
            ClearRewiredPlayers();
            AddRewiredPlayer(rewiredPlayer);
        }

        public void ClearRewiredPlayers()
        {
            _rewiredPlayers.Clear();
        }

        public void AddRewiredPlayer(Player systemPlayer)
        {
            if (systemPlayer != null)
            {
                _rewiredPlayers.Add(ReInput.players.GetPlayer(systemPlayer.Index));
            }
        }

        public void Update()
        {
            Update(false);
        }

        /// <summary>
        /// Example: while _held is false, a frame with Value true sets _held and raises OnDown
        /// once, and later frames that are still held raise nothing; silent records the change
        /// without raising events.
        /// </summary>
        public void Update(bool silent)
        {
            bool held = Value;
            if (held == _held)
            {
                return;
            }

            _held = held;
            if (!silent)
            {
                (held ? OnDown : OnUp)?.Invoke();
            }
        }

        public void Reset()
        {
            Reset(false);
        }

        public void Reset(bool invokeReleaseEvent)
        {
            // If the button is still held after a reset, the next Update sees a change again and
            // raises OnDown.
            bool wasHeld = _held;
            _held = false;
            if (wasHeld && invokeReleaseEvent)
            {
                OnUp?.Invoke();
            }
        }
    }
}
