/*
 * A terrain tile that marks an exit, with a helper that names its direction.
 */
using UnityEngine;

    public class ExitTerrain : TerrainScript
    {
        public Coordinates exitDirection;
        public string getExitDirectionString()
        {
            // x is tested first, so (1,1) reads as right; (0,0) gives an empty string.
            if (exitDirection.x == -1) {
                return "left";
            }else if(exitDirection.x == 1) {
                return "right";
            }else if(exitDirection.y == -1) {
                return "down";
            }else if(exitDirection.y == 1) {
                return "up";
            }
            return string.Empty;
        }

        private void Update()
        {

        }
}
