/*
 * Contract for a reel spin controller that is stepped by Update with a frame delta and stopped in
 * one of three ways.
 */
using System;

namespace SeasonsGreetings
{
    internal interface SpinCtl
    {
        int state { get; }
        int curSymbolId { get; }
        bool isRolling { get; }

        void ResetState();
        void Update(float deltaTime);
        void Spin();
        void SetReelFace(int[] symbolId);
        /// <summary>
        /// CallStop and HandUp take result ids and a completion callback; DirectStop takes neither.
        /// </summary>
        void CallStop(int[] resultIds, Action finishCb);
        void HandUp(int extraTime, int[] resultIds, Action finishCb);
        void DirectStop();
        void SwitchStopTween(int index);
    }
}
