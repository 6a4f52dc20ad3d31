/*
 * Draws a tinted sprite over every stage cell, each showing an arrow for a direction or a default
 * sprite. Each Set overload first calls Initialize. On first use, Initialize builds the
 * direction-to-sprite map and creates one overlay child per cell of the stage grid. The overloads
 * then set either one color and arrow for all cells or per-cell values from arrays indexed [x, y].
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALTATOR {
    public class CellOverlay : MonoBehaviour {

        [SerializeField] private Sprite defaultSprite;
        [SerializeField] private Sprite upSprite;
        [SerializeField] private Sprite downSprite;
        [SerializeField] private Sprite rightSprite;
        [SerializeField] private Sprite leftSprite;
        [SerializeField] private Sprite upRightSprite;
        [SerializeField] private Sprite upLeftSprite;
        [SerializeField] private Sprite downRightSprite;
        [SerializeField] private Sprite downLeftSprite;

        private SpriteRenderer[,] renderers;
        private Dictionary<Point2, Sprite> arrowSprites;

        /// <summary>
        /// Applies the same color and arrow to every cell.
        /// </summary>
        public void Set(Color color, Point2 arrow) {
            Initialize();
            foreach(var r in renderers) {
                r.color = color;
            }
            Set(arrow);
        }

        public void Set(Color[,] colors, Point2[,] arrows) {
            Initialize();
            // The loop follows the colors array's own size, so that array must not exceed the
            // stage dimensions. The arrows array is walked separately by its own size.
            for(int i = 0; i < colors.GetLength(0); i++) {
                for(int j = 0; j < colors.GetLength(1); j++) {
                    renderers[i, j].color = colors[i, j];
                }
            }
            Set(arrows);
        }

        public void Set(Point2 arrow) {
            Initialize();
            foreach(var r in renderers) {
                // A direction not in the map, such as (0, 0), shows defaultSprite.
                if(arrowSprites.ContainsKey(arrow)) {
                    r.sprite = arrowSprites[arrow];
                } else {
                    r.sprite = defaultSprite;
                }
            }
        }

        public void Set(Point2[,] arrows) {
            Initialize();
            for(int i = 0; i < arrows.GetLength(0); i++) {
                for(int j = 0; j < arrows.GetLength(1); j++) {
                    if(arrowSprites.ContainsKey(arrows[i, j])) {
                        renderers[i, j].sprite = arrowSprites[arrows[i, j]];
                    } else {
                        renderers[i, j].sprite = defaultSprite;
                    }
                }
            }
        }

        void Initialize() {
            if(arrowSprites == null) {
                // Keys are unit steps: (0, 1) maps to upSprite and (1, -1) to downRightSprite.
                arrowSprites = new Dictionary<Point2, Sprite>() {
                    {new Point2(0, 1), upSprite},
                    {new Point2(0, -1), downSprite},
                    {new Point2(1, 0), rightSprite},
                    {new Point2(-1, 0), leftSprite},
                    {new Point2(1, 1), upRightSprite},
                    {new Point2(-1, 1), upLeftSprite},
                    {new Point2(1, -1), downRightSprite},
                    {new Point2(-1, -1), downLeftSprite}
                };
            }
            // Overlays are created only once per component, and later calls reuse them.
            if(renderers == null) {
                renderers = new SpriteRenderer[Constants.stageWidth, Constants.stageHeight];
                for(int x = 0; x < Constants.stageWidth; x++) {
                    for(int y = 0; y < Constants.stageHeight; y++) {
                        GameObject obj = BattleResource.Instance.CreateCellOverlay();
                        obj.transform.parent = this.transform;
                        obj.transform.position = StageUtil.CellPosition(x, y);
                        // Only the first SpriteRenderer found in each overlay, inactive ones
                        // included, gets recolored and given sprites.
                        renderers[x, y] = obj.GetComponentsInChildren<SpriteRenderer>(true)[0];
                    }
                }
            }
        }
    }
}
