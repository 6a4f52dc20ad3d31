/*
 * Turns mouse and touch input into presses of on-screen pad buttons once per frame. It records
 * which keys are held, each with a position, and which keys became held this frame. Update and
 * both getters call refresh, so reads in any order within a frame see the same result. Each
 * refresh replaces both collections with new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pad : MonoBehaviour {
    [SerializeField]
    private Camera camera;
    
    [SerializeField]
    private PadButton[] buttons;

    private Dictionary<PadKey, Vector3> PressedKeys = new Dictionary<PadKey, Vector3> ();
    private HashSet<PadKey> DownKeys = new HashSet<PadKey> ();
    private int lastRefreshedFrame;

    void Update () {
        refresh ();
    }

    public Dictionary<PadKey, Vector3> GetPadKeys () {
        refresh ();
        return PressedKeys;
    }

    public HashSet<PadKey> GetPadKeyDown () {
        refresh ();
        return DownKeys;
    }
            
    private void refresh () {
        // The frame check makes later calls in the same frame return the cached result.
        if (lastRefreshedFrame != Time.frameCount) {
            lastRefreshedFrame = Time.frameCount;

            // The slot beyond the touch count leaves room for the mouse ray.
            var rays = new List<Ray> (Input.touchCount + 1);

            if (Input.GetMouseButton (0)) {
                rays.Add (camera.ScreenPointToRay (Input.mousePosition));
            }
            
            foreach (Touch touch in Input.touches) {
                // Ended and canceled touches are skipped.
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
                    rays.Add (camera.ScreenPointToRay (touch.position));
                }
            }

            var pressed = new Dictionary<PadKey, Vector3> ();
            var downped = new HashSet<PadKey> ();

            //ボタンを順次評価していき（上にあるボタンから押しているかチェック）、
            //true だったらスクリーン上の位置把握のための配列からはその要素を削除し、
            //次のボタンの評価に移る
            foreach (PadButton button in buttons) {
                bool isPressed = false;
                Vector3 position = button.gameObject.transform.position;

                if (button.Pressed ()) {
                    isPressed = true;
                } else {
                    //キーが押されていた場合、ボタンの座標を記録する
                    //ボタンが押されていない場合、ちゃんと押されているスクリーン上の位置を
                    //ボタンの範囲内のものから計算して割り出す
                    for (int i = 0; i < rays.Count; i++) {
                        if (button.Pressed (rays [i], out position)) {
                            isPressed = true;
                            // Removing the ray means one touch presses at most one button, and
                            // buttons earlier in the array take it first.
                            rays.RemoveAt (i);

                            break;
                        }
                    }
                }

                //どちらかでボタンが押されていたらそのボタンが押されている記録を残す
                if (isPressed) {
                    // Two pressed buttons sharing a padKey would make Add throw, so pressed keys
                    // must be unique.
                    pressed.Add (button.padKey, position);

                    // A key absent from last frame's PressedKeys counts as newly down.
                    if (!PressedKeys.ContainsKey (button.padKey)) {
                        downped.Add (button.padKey);
                    }
                }
            }

            PressedKeys = pressed;

            DownKeys = downped;
        }
    }
}   
