/*
 * Contract for a stage: start, end, per-update hook and command handling.
 */
using Bralefen.Common;

namespace DraraLio
{
    interface BaseStage
    {
        void StartStage();
        void EndStage();
        void UpdateStage();
        void OnCommand(Command cmd);
    }
}
