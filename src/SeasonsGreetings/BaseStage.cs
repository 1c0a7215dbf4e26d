/*
 * Contract for a stage: start, end, per-update hook and command handling.
 */
using Bralefen.Common;

namespace SeasonsGreetings
{
    internal interface BaseStage
    {
        void Start();
        void End();
        void Update();
        void OnCommand(Command cmd);
    }
}
