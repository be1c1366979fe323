using Assets.Scripts.Generic;
using UnityEngine;

namespace MergeExample
{
    /// <summary>
    /// The map: world units on the ground plane (y up), seen from above by the main camera, 30 screen
    /// pixels per unit, world (0, 0, 0) at screen (540, 1440).
    /// </summary>
    public static partial class SceneBuilder
    {
        private const float PixelsPerUnit = 30;
        private const float MapHalfWidth = 18;
        private const float MapHalfDepth = 16;

        /// <summary>
        /// Tower spots, index 1..8 in the order the player levels reveal them.
        /// </summary>
        private static readonly Vector3[] TowerSpots =
        {
            new Vector3(-3, 0, 4), new Vector3(3, 0, 4), new Vector3(-3, 0, -4), new Vector3(3, 0, -4),
            new Vector3(-9, 0, 4), new Vector3(9, 0, 4), new Vector3(-9, 0, -4), new Vector3(9, 0, -4)
        };

        private static void BuildWorld()
        {
            var ground = Node("Ground", null, new Vector3(0, -0.5f, 0));
            ground.AddComponent<BoxCollider>().size = new Vector3(MapHalfWidth * 2, 1, MapHalfDepth * 2);

            var pathes = Node("EnemyPathes", null).AddComponent<EnemyPathes>();
            Set(pathes, "_pathes", new[]
            {
                WaypointPath("Path0", pathes.transform, new Vector3(-17, 0, 0), new Vector3(-12, 0, 10), new Vector3(12, 0, 10), new Vector3(17, 0, 0)),
                WaypointPath("Path1", pathes.transform, new Vector3(-17, 0, 0), new Vector3(-12, 0, -10), new Vector3(12, 0, -10), new Vector3(17, 0, 0))
            });

            var towers = Node("Towers", null);
            for (int i = 0; i < TowerSpots.Length; i++)
            {
                var tower = Node("Tower" + (i + 1), towers.transform, TowerSpots[i]);
                var box = tower.AddComponent<BoxCollider>();
                box.size = new Vector3(3, 2, 3);
                box.center = new Vector3(0, 1, 0);
                Node("Platform", tower.transform);
                var appear = Node("AppearParticles", tower.transform).AddComponent<ParticleSystem>();

                var spot = tower.AddComponent<MergeTurretBase>();
                spot.Index = i + 1;
                Set(spot, "_appearanceParticles", appear);
            }

            var chest = Node("GroundChest", null, new Vector3(0, 0, -13));
            Node("ChestBody", chest.transform);
            chest.AddComponent<GroundChest>();

            var unlock = Node("UnlockCamera", null, new Vector3(100, 0, 0));
            unlock.AddComponent<Camera>().orthographicSize = 3;
            var stage = Node("UnlockStage", unlock.transform, new Vector3(0, 0, 6));
            Set(unlock.AddComponent<UnlockCamera>(), "_container", stage.transform);
        }

        private static EnemyPath WaypointPath(string name, Transform parent, params Vector3[] points)
        {
            var holder = Node(name, parent);
            var waypoints = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                waypoints[i] = Node("Waypoint" + i, holder.transform, points[i]).transform;
            }

            var path = new EnemyPath();
            Set(path, "_waypoints", waypoints);
            return path;
        }
    }
}
