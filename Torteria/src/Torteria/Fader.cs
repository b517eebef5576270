/*
 * Draws a full-screen colour layer with IMGUI and animates its opacity to fade the screen in from
 * black or white, or out to it. A Start call sets the state, duration and colour; OnGUI blends the
 * colour by elapsed time and raises completed when the duration is reached, and the next Update
 * calls the IFaderEvent target's OnFadeIn or OnFadeOut and moves to a resting state. Update also
 * advances the elapsed time, so the two Unity callbacks share curTime, curState and completed. The
 * layer is a cached one-pixel texture stretched over the screen and tinted through GUI.color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torteria
{
    public class Fader : Singleton<Fader>
    {
        // 1pixelだけで作成
        private const int TEXTURE_SIZE = 1;

        //--------------------------------------------------
        //  const
        //--------------------------------------------------
        public enum ColorType
        {
            BLACK = 0,      //黒色
            WHITE = 1,      //白色
        };

        public enum FadeState
        {
            FADE_STATE_FADEIN = 0,                  //フェードインしてるよ
            FADE_STATE_FADEOUT = 1,                 //フェードアウトしてるよ
            /// <summary>
            /// Reached after a fade-out with isKeepColor set: the colour stays drawn at full
            /// opacity until another fade starts.
            /// </summary>
            FADE_STATE_FADEOUT_STAY = 2,             //フェードアウトしたまま
            /// <summary>
            /// Set only by FillFaderColor: the colour is drawn solid, waiting for StartFadeIn.
            /// </summary>
            FADE_STATE_PREPARE_FADEIN = 3,          //フェードインが準備中
            /// <summary>
            /// Nothing is drawn in this state.
            /// </summary>
            FADE_STATE_NOTHING = 4                  //何もナッシーング
        };

        //--------------------------------------------------
        //  var
        //--------------------------------------------------
        private FadeState curState = FadeState.FADE_STATE_NOTHING; //現在のフェード状態
        /// <summary>
        /// Seconds since the current fade started; reset by each Start call and advanced in Update.
        /// </summary>
        private float curTime;                                          //時間
        /// <summary>
        /// Raised by OnGUI when curTime reaches fadeTime; consumed and cleared by the next Update.
        /// </summary>
        private bool completed;                                         //フェードの完了フラグ
        private float fadeTime = 1.3f;                                  //フェードの時間

        /// <summary>
        /// Chooses FADE_STATE_FADEOUT_STAY over FADE_STATE_NOTHING when a fade-out ends.
        /// </summary>
        private bool isKeepColor;                                       //trueなら最後の色を保持

        private IFaderEvent callbackTarget;                             //コールバック用Delegate
        private object callbackParameter;                               //コールバック用Parameter

        private UnityEngine.Color colorLerp;
        private Color curColor;
        private Texture2D curTex;                                       //色付きテクスチャ

        /// <summary>
        /// Keyed by colour; since colours come from ColorType2Color, it holds at most a black and a
        /// white texture.
        /// </summary>
        Dictionary<Color, Texture2D> colorMap = new Dictionary<Color, Texture2D>();//生成した色付きテクスチャのキャッシュ

        // 更新処理
        void Update()
        {
            // The completion check runs before curTime advances, so callbacks fire in the Update
            // after the OnGUI that saw the fade finish.
            if (completed)
            {
                switch (curState)
                {
                    case FadeState.FADE_STATE_FADEIN:
                        if (callbackTarget != null)
                        {
                            callbackTarget.OnFadeIn(callbackParameter);
                        }
                        // A new fade started inside OnFadeIn clears completed or sets another
                        // state, and keeps it.
                        if (completed && curState == FadeState.FADE_STATE_FADEIN)
                        {
                            curState = FadeState.FADE_STATE_NOTHING;
                        }
                        break;
                    case FadeState.FADE_STATE_FADEOUT:
                        if (callbackTarget != null)
                        {
                            callbackTarget.OnFadeOut(callbackParameter);
                        }
                        // コールバック内でFadeInしている可能性があるためチェック
                        if (completed && curState == FadeState.FADE_STATE_FADEOUT)
                        {
                            // Only the finished fade-out is moved on; a new fade started inside
                            // OnFadeOut clears completed or sets another state, and keeps it.
                            if (isKeepColor)
                            {
                                curState = FadeState.FADE_STATE_FADEOUT_STAY;
                            }
                            else
                            {
                                curState = FadeState.FADE_STATE_NOTHING;
                            }
                        }
                        break;
                }
                completed = false;
            }

            curTime += Time.deltaTime;
        }

        /// <summary>
        /// 色列挙型を色に変換
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        protected Color ColorType2Color(ColorType t)
        {
            // Black is the fallback for any value outside the two members.
            Color color = Color.black;

            switch (t)
            {
                case ColorType.BLACK:
                    color = Color.black;
                    break;
                case ColorType.WHITE:
                    color = Color.white;
                    break;
            }

            return color;
        }

        /// <summary>
        /// 指定された色のテクスチャを指定
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public Texture2D CreateColorMap(Color color)
        {
            // すでに生成されていたらそいつを
            if (colorMap.ContainsKey(color))
            {
                return colorMap[color];
            }

            // A one-pixel RGB24 texture with no mipmaps; GUI.DrawTexture stretches it over the
            // whole screen, and GUI.color supplies the alpha the format lacks.
            Texture2D texture = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.RGB24, false);
            for (int i = 0; i < TEXTURE_SIZE; i++)
            {
                for (int j = 0; j < TEXTURE_SIZE; j++)
                {
                    texture.SetPixel(j, i, color);
                }
            }
            texture.Apply();

            // キャッシュ
            colorMap.Add(color, texture);

            // テクスチャ生成
            return texture;
        }

        /// <summary>
        /// Covers the screen in solid colour at once, with no timing or callback, ready for a
        /// following StartFadeIn to reveal it.
        /// </summary>
        public void FillFaderColor(ColorType fadeColor = ColorType.BLACK)
        {
            curState = FadeState.FADE_STATE_PREPARE_FADEIN;	//FadeIn処理を入れられるように状態設定
            curColor = ColorType2Color(fadeColor);						//色をセット
            curTex = CreateColorMap(curColor);				//テクスチャをセット
        }
        /// <summary>
        /// フェードイン処理
        /// </summary>
        /// <param name="t"></param>
        /// <param name="color"></param>
        public void StartFadeIn(float t, ColorType color = ColorType.BLACK)
        {
            // Clears any earlier callback so a plain fade never reports to a previous target.
            callbackTarget = null;

            curState = FadeState.FADE_STATE_FADEIN;			                    //フェードイン状態
            // OnGUI divides curTime by this value each frame, so it sets the blend speed; with 1.3
            // seconds, 0.65 seconds in gives a blend factor of 0.5.
            fadeTime = t;									                    //フェードイン時間
            curTime = 0f;										                //時間初期化
            completed = false;								                //フェード終了状態

            colorLerp = ColorType2Color(color);						            //色をセット
            curColor = ColorType2Color(color);						            //色をセット
            curTex = CreateColorMap(curColor);				                    //テクスチャをセット
        }

        /// <summary>
        /// コールバック付きフェードイン処理
        /// </summary>
        /// <param name="callbackTarget"></param>
        /// <param name="callbackParameter"></param>
        /// <param name="t"></param>
        /// <param name="color"></param>
        public void StartFadeIn(IFaderEvent callbackTarget, object callbackParameter, float t, ColorType color = ColorType.BLACK)
        {
            // The plain overload runs first because it nulls callbackTarget; setting the callback
            // afterwards is what keeps it.
            StartFadeIn(t, color);

            this.callbackTarget = callbackTarget;
            this.callbackParameter = callbackParameter;
        }

        //フェードアウト
        public void StartFadeOut(float t, ColorType color = ColorType.BLACK, bool isKeepColor = true)
        {
            callbackTarget = null;

            curState = FadeState.FADE_STATE_FADEOUT;		//フェードアウト状態
            fadeTime = t;									//フェードアウト時間
            curTime = 0f;										//時間初期化
            completed = false;								//フェード終了状態

            this.isKeepColor = isKeepColor;               //色をキープ状態

            // The fade-out starts fully transparent; OnGUI recomputes colorLerp each frame from
            // curTime.
            colorLerp = Color.clear;					    //何もない状態から色がにじみ出する
            curColor = ColorType2Color(color);			    //色をセット
            curTex = CreateColorMap(curColor);			    //テクスチャをセット
        }

        /// <summary>
        /// コールバック付きフェードアウト処理
        /// </summary>
        /// <param name="callbackTarget"></param>
        /// <param name="callbackParameter"></param>
        /// <param name="t"></param>
        /// <param name="color"></param>
        public void StartFadeOut(IFaderEvent callbackTarget, object callbackParameter, float t, ColorType color = ColorType.BLACK, bool isKeepColor = true)
        {
            // Same order as the fade-in overload: state first, callback second.
            StartFadeOut(t, color, isKeepColor);

            this.callbackTarget = callbackTarget;
            this.callbackParameter = callbackParameter;
        }

        void OnGUI()
        {
            GUI.depth = -1;						// ★コレをしないと最前面から消すことが出来ないので注意★

            // 現在の色を取得
            Color preGUIColor = GUI.color;

            switch (curState)
            {
                case FadeState.FADE_STATE_PREPARE_FADEIN:
                    {

                        // フェードインの準備だけの状態
                        GUI.color = curColor;

                        // Drawn at the full colour with no blending, so the screen stays covered.
                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);

                        break;
                    }
                // Color.Lerp clamps its factor to 0..1, so the layer goes from full colour at
                // curTime 0 to clear at fadeTime and stays clear until Update ends the state;
                // halfway through a 1.3 second black fade it is black at half alpha.
                case FadeState.FADE_STATE_FADEIN:
                    {

                        // フェードイン中
                        colorLerp = Color.Lerp(curColor, Color.clear, curTime / fadeTime);//現在色から徐々にないように見せる
                        GUI.color = colorLerp;											  //上記の色をセット

                        // The frame that finishes is still drawn with the final blended colour
                        // before Update reacts.
                        if (curTime >= fadeTime)
                        {
                            completed = true;//終了時間になったなら終わり
                        }

                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);

                        break;
                    }
                // Mirror of the fade-in: blends from clear up to the full colour over fadeTime.
                case FadeState.FADE_STATE_FADEOUT:
                    {

                        // フェードアウト中
                        colorLerp = Color.Lerp(Color.clear, curColor, curTime / fadeTime);//何もない状態から徐々に現在色に近づける
                        GUI.color = colorLerp;
                        if (curTime >= fadeTime)
                        {
                            completed = true;//終了時間になったなら終わり
                        }

                        if (isKeepColor)
                        {
                            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
                        }

                        break;

                    }
                // Holds the full colour after a fade-out until a Start call or FillFaderColor
                // changes the state.
                case FadeState.FADE_STATE_FADEOUT_STAY:
                    {
                        // フェードアウト状態をキープ中

                        GUI.color = curColor;

                        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);

                        break;
                    }
            }

            // 描いた色を元に戻す
            GUI.color = preGUIColor;
        }
    }
}
