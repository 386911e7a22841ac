/*
 * Declares the serializable UnityEvent types that MouseActions raises, so listeners can be
 * assigned in the Inspector, plus the payload pairing a selected Cell with the world position of
 * the click.
 */
using System;
using Pelrevel.Roulette2D.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Pelrevel.Roulette2D.Actions
{
    public class CellSelectedEventData
    {
        public Cell Cell;
        public Vector3 Position;
    }

    [System.Serializable]
    public class CellSelectedEvent : UnityEvent<CellSelectedEventData>
    {
    }

    [System.Serializable]
    public class BetSelectedEvent : UnityEvent<Bet>
    {
    }

    [System.Serializable]
    public class MouseClickEvent : UnityEvent
    {
    }

    [System.Serializable]
    public class AnnouncedBetCellSelectedEvent : UnityEvent<AnnouncedBetCell>
    {
    }
}
