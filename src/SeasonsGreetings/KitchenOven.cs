/*
 * Animates the kitchen bonus oven through a close, cook and open cycle. The cycle runs as a state
 * machine: PlayClose runs only from STATE_READY, PlayOpen only from STATE_PLAY_WORKING, and
 * ReadyWithOpen returns to the open, idle view. Closing slides the placeholder food into the oven.
 * It then starts a looping timer sound and pulses the light's tint. Opening stops the sound and
 * reveals the spin result sprite, which slides out of the oven. It then raises the win amount
 * label, plays a result sound, and plays a failure animation for result 6. m_ovenLightTw is
 * advanced manually by _Update, which registers with Call.
 */
namespace SeasonsGreetings
{
    using System;
    using System.Collections;
    using UnityEngine;

    internal class KitchenOven
    {
        private const int STATE_READY = 1;
        private const int STATE_PLAY_CLOSE = 2;
        private const int STATE_PLAY_WORKING = 3;
        private const int STATE_PLAY_OPEN = 4;
        /// <summary>
        /// Offset between the food's rest position and its position inside the oven. Close slides
        /// the food out to this offset and open slides it back from it.
        /// </summary>
        private const int FOOD_OFFSET_X = 60;
        private const int FOOD_OFFSET_Y = 0x19;
        private int m_state;
        private GameObject m_ovenOpen;
        private GameObject m_ovenClose;
        private GoAdaptor m_ovenResult;
        private SGUISpriteAnimation m_failedAnima;
        private TweenLine m_ovenLightTw;
        private GoAdaptor m_ovenLight;
        /// <summary>
        /// Callbacks stored by PlayClose and PlayOpen. Each is invoked at the end of its coroutine.
        /// </summary>
        private Action m_closeCb;
        private Action m_openCb;
        private GoAdaptor m_itemWin;

        public KitchenOven()
        {
            GameObject gameObject = GameObject.Find("Bonus3_Oven");
            this.m_ovenOpen = gameObject.transform.FindChild("Bonus3_oven_open").gameObject;
            this.m_ovenClose = gameObject.transform.FindChild("Bonus3_oven_close").gameObject;
            this.m_ovenResult = new GoAdaptor(this.m_ovenOpen.transform.FindChild("OvenResult").gameObject);
            this.m_failedAnima = new SGUISpriteAnimation(this.m_ovenOpen.transform.FindChild("BadChickenAniamtion").gameObject, 30, null);
            this.m_failedAnima.namePrefix = "Food_Turkey_";
            this.m_failedAnima.framesPerSecond = 5;
            this.m_ovenLight = new GoAdaptor(this.m_ovenClose.transform.FindChild("light").gameObject);
            this.m_ovenLightTw = new TweenLine(false);
            this.m_itemWin = new GoAdaptor(GameObject.Find("Bonus3ItemWin"));
            this.m_state = STATE_READY;
        }

        /// <summary>
        /// Picks the result sound from the spin's result item. Item 1 and item 2 get different
        /// big-win sounds. Items 3 and 4 share one sound. Item 6 plays the lose sound. Other values
        /// play nothing.
        /// </summary>
        private void _PlayWinSound()
        {
            switch (SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem)
            {
                case 1:
                    SoundPlayer.Play(Sound.instance.SD_38big_2, false);
                    break;

                case 2:
                    SoundPlayer.Play(Sound.instance.SD_38big, false);
                    break;

                case 3:
                case 4:
                    SoundPlayer.Play(Sound.instance.SD_39mid, false);
                    break;

                case 5:
                    SoundPlayer.Play(Sound.instance.SD_40small, false);
                    break;

                case 6:
                    SoundPlayer.Play(Sound.instance.SD_24Lose, false);
                    break;
            }
        }

        /// <summary>
        /// The food moves +60, +25 and fades out over 200 ms. After 100 ms of that, the art swaps
        /// to the closed oven. After a further 1000 ms, the food's position is restored so that
        /// _PlayOpen can slide it out from the same offset again. The timer sound then starts. The
        /// light fades in over 100 ms, and then the tint pulse starts.
        /// </summary>
        private IEnumerator _PlayClose()
        {
            this.m_ovenResult.gameObject.GetComponent<UISprite>().spriteName = Define.BONUS3_ID_TO_SPRITE_NAME[0];
            this.m_ovenResult.gameObject.SetActive(true);
            yield return new waitTime(0x3e8);
            // Saved here because the tween that follows moves the food away from its rest
            // position.
            float num = this.m_ovenResult.x;
            float num2 = this.m_ovenResult.y;
            TweenLine line = TweenLine.Get(true);
            line.Reset();
            line.PushTween(0, this.m_ovenResult, "x", this.m_ovenResult.x, this.m_ovenResult.x + FOOD_OFFSET_X, 0, 200, null, null);
            line.PushTween(0, this.m_ovenResult, "y", this.m_ovenResult.y, this.m_ovenResult.y + FOOD_OFFSET_Y, 0, 200, null, null);
            line.PushTween(0, this.m_ovenResult, "alpha", 1.0, 0.0, 0, 200, null, null);
            line.PushEnd();
            line.Start(null, 1);
            yield return new waitTime(100);
            this.m_ovenClose.SetActive(true);
            this.m_ovenOpen.SetActive(false);
            this.m_ovenLight.gameObject.SetActive(false);
            this.ovenColor = 1f;
            SoundPlayer.Play(Sound.instance.SD_33Close, false);
            yield return new waitTime(0x3e8);
            this.m_ovenResult.x = num;
            this.m_ovenResult.y = num2;
            this.m_ovenResult.gameObject.SetActive(false);
            lannelio.SoundPlayer.PlaySound(0, Sound.instance.SD_34Timer, 1f, true);
            yield return new waitTime(300);
            this.m_ovenLight.gameObject.SetActive(true);
            this.ovenColor = 0.9f;
            this.m_ovenLightTw.Reset();
            this.m_ovenLightTw.PushTween(0, this.m_ovenLight, "alpha", 0.0, 1.0, 0, 100, null, null);
            this.m_ovenLightTw.PushEnd();
            this.m_ovenLightTw.Start(null, 1);
            // Removing before adding keeps _Update registered once, even if it is still registered
            // from an earlier pass.
            Call.instance.Remove(new Action<ICallItem>(this._Update));
            Call.instance.AddUpdate(new Action<ICallItem>(this._Update), 0, null);
            // Waits frame by frame for the 100 ms light fade-in, before the pulse reuses the same
            // tween line.
            while (this.m_ovenLightTw.isPlaying)
            {
                yield return 0;
            }
            int duration = 300;
            this.m_ovenLight.alpha = 1f;
            this.m_ovenLightTw.Reset();
            // The tint goes from 1 down to 0.8 over 0–300 ms, holds, and returns to 1 over 600–900
            // ms. This tween line is started with 0 instead of 1, unlike the one-shot fades.
            this.m_ovenLightTw.PushTween(0, this, "ovenColor", 1.0, 0.80000001192092896, 0, duration, null, null);
            this.m_ovenLightTw.PushTween(0, this, "ovenColor", 0.80000001192092896, 1.0, duration * 2, duration * 3, null, null);
            this.m_ovenLightTw.PushEnd();
            this.m_ovenLightTw.Start(null, 0);
            // STATE_PLAY_WORKING is set only here. A PlayOpen that arrives before this point is
            // ignored.
            this.m_state = STATE_PLAY_WORKING;
            Call.instance.Remove(new Action<ICallItem>(this._Update));
            Call.instance.AddUpdate(new Action<ICallItem>(this._Update), 0, null);
            // The close callback fires 1500 ms after the pulse starts.
            yield return new waitTime(0x5dc);
            if (this.m_closeCb != null)
            {
                this.m_closeCb();
            }
        }

        /// <summary>
        /// Feeds the tween line the item's pass time converted from milliseconds to seconds. When
        /// the tween stops playing, _Update removes itself.
        /// </summary>
        private void _Update(ICallItem item)
        {
            if (this.m_ovenLightTw.isPlaying)
            {
                this.m_ovenLightTw.Update(((float) item.passTime) / 1000f);
            }
            else
            {
                Call.instance.Remove(new Action<ICallItem>(this._Update));
            }
        }

        public void HideItemWin()
        {
            this.m_itemWin.gameObject.SetActive(false);
        }

        public void PlayClose(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                this.m_state = STATE_PLAY_CLOSE;
                this.m_closeCb = finishCb;
                psJob.AddJob(this._PlayClose());
            }
        }

        public void PlayOpen(Action cb)
        {
            // Runs only after the close sequence has reached STATE_PLAY_WORKING.
            if (this.m_state == STATE_PLAY_WORKING)
            {
                this.m_openCb = cb;
                this.m_state = STATE_PLAY_OPEN;
                psJob.AddJob(this._PlayOpen());
            }
        }

        /// <summary>
        /// Stops the timer sound and fades the light out over 1000 ms. After 2000 ms it swaps to
        /// the open oven and sets the result sprite. After another 200 ms the food slides from the
        /// in-oven offset back to rest and fades from 0.5 to 1.
        /// </summary>
        private IEnumerator _PlayOpen()
        {
            lannelio.SoundPlayer.Stop(Sound.instance.SD_34Timer);
            SoundPlayer.Play(Sound.instance.SD_35Finish, false);
            int duration = 0x3e8;
            this.ovenColor = 1f;
            this.m_ovenLightTw.Reset();
            this.m_ovenLightTw.PushTween(0, this.m_ovenLight, "alpha", 1.0, 0.0, 0, duration, null, null);
            this.m_ovenLightTw.PushEnd();
            this.m_ovenLightTw.Start(null, 1);
            Call.instance.AddUpdate(new Action<ICallItem>(this._Update), 0, null);

            // The 2000 ms wait covers the 1000 ms light fade plus a 1000 ms pause before the door
            // opens.
            yield return new waitTime(duration + 0x3e8);
            SoundPlayer.Play(Sound.instance.SD_32Open, false);
            this.m_ovenClose.SetActive(false);
            this.m_ovenOpen.SetActive(true);
            // The food is hidden while its sprite is switched to the result item, so the change is
            // not seen before the food slides in.
            this.m_ovenResult.gameObject.SetActive(false);
            this.m_ovenResult.gameObject.GetComponent<UISprite>().spriteName = Define.BONUS3_ID_TO_SPRITE_NAME[SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem];
            yield return new waitTime(200);
            this.m_ovenResult.gameObject.SetActive(true);
            TweenLine line = TweenLine.Get(true);
            line.Reset();
            line.PushTween(0, this.m_ovenResult, "x", this.m_ovenResult.x + FOOD_OFFSET_X, this.m_ovenResult.x, 0, 200, null, null);
            line.PushTween(0, this.m_ovenResult, "y", this.m_ovenResult.y + FOOD_OFFSET_Y, this.m_ovenResult.y, 0, 200, null, null);
            line.PushTween(0, this.m_ovenResult, "alpha", 0.5, 1.0, 0, 200, null, null);
            line.PushEnd();
            line.Start(null, 1);
            // Waits frame by frame for the 200 ms slide-in, then shows the win amount.
            while (line.isPlaying)
            {
                yield return 0;
            }
            this.m_itemWin.gameObject.SetActive(true);
            this.m_itemWin.gameObject.GetComponent<UILabel>().text = SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_itemWin.ToString();
            this.m_itemWin.alpha = 0f;
            line = TweenLine.Get(true);
            line.Reset();
            double[][] access = new double[][] { new double[] { 0.65, 0.6 }, new double[] { 0.8, 0.1 }, new double[] { 0.9, 0.15 } };
            // The label rises 150 units into place over 400 ms along the curve points given. Its
            // fade from 0.5 to 1 runs over 190–400 ms.
            line.PushTween(0, this.m_itemWin, "y", this.m_itemWin.y - 150f, this.m_itemWin.y, 0, 400, null, access);
            line.PushTween(0, this.m_itemWin, "alpha", 0.5, 1.0, 190, 400, null, null);
            line.PushEnd();
            line.Start(null, 1);
            this._PlayWinSound();
            // Result 6 stops the music and replaces the food sprite with the failure animation.
            // The open callback then waits a further 700 ms.
            if (SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem == 6)
            {
                SoundPlayer.StopMusic();
                this.m_ovenResult.gameObject.SetActive(false);
                this.m_failedAnima.goAdaptor.gameObject.SetActive(true);
                this.m_failedAnima.Play(1, null);
                yield return new waitTime(700);
            }
            if (this.m_openCb != null)
            {
                this.m_openCb();
            }
        }

        /// <summary>
        /// Puts the oven into its idle open view from any state. It stops the light tween and hides
        /// the result, the failure animation and the win label.
        /// </summary>
        public void ReadyWithOpen()
        {
            this.m_state = STATE_READY;
            this.m_ovenClose.SetActive(false);
            this.m_ovenOpen.SetActive(true);
            this.m_ovenResult.gameObject.SetActive(false);
            this.m_ovenLightTw.Stop();
            this.m_failedAnima.goAdaptor.gameObject.SetActive(false);
            this.m_itemWin.gameObject.SetActive(false);
        }

        /// <summary>
        /// The setter writes only green and blue and leaves red and alpha unchanged, so lowering
        /// the value tints the light toward red. Starting from white, 0.8 gives (1, 0.8, 0.8). The
        /// getter reads the red channel.
        /// </summary>
        public float ovenColor
        {
            get
            {
                return this.m_ovenLight.gameObject.GetComponent<UISprite>().color.r;
            }
            set
            {
                Color color = this.m_ovenLight.gameObject.GetComponent<UISprite>().color;
                color.g = color.b = value;
                this.m_ovenLight.gameObject.GetComponent<UISprite>().color = color;
            }
        }
    }
}
