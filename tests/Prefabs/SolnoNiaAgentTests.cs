/*
 * Drives the maze agents over a hand-built straight navmesh of five nodes. The player is steered
 * by direction and moved one step per Refresh call. A chasing agent is then placed at the far end
 * and stepped until its contact fires the player's OnKilled. A third test checks the path search
 * on the same corridor. Private fields are filled by name through Set, which is why the navmesh
 * object is made inactive first and switched on only after its grid is in place.
 */
using System.Linq;
using SolnoNia;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class SolnoNiaAgentTests
    {
        /// <summary>A corridor of five nodes up from (0, 0), one unit apart, walled at both ends and at its sides.</summary>
        static SolnoNia_Navmesh Corridor(PanelKit kit)
        {
            var go = kit.Keep(Frames.Inactive("navmesh"));
            var navmesh = go.AddComponent<SolnoNia_Navmesh>();
            // Two of the node flags depend on y: the first is false only for the top node (y = 4)
            // and the second only for the bottom node (y = 0). Every other flag is the same for
            // all five nodes.
            var nodes = Enumerable.Range(0, 5).Select(y => new Node(new Vector2Int(0, y), true, false, y < 4, false, y > 0)).ToArray();
            // Each node links only to nodes exactly one index away, using Up toward the higher
            // index and Down toward the lower. So nodes 0 and 4 each get one connection and the
            // middle three get two.
            for (int y = 0; y < 5; y++)
                nodes[y].Connections = Enumerable.Range(0, 5).Where(o => System.Math.Abs(o - y) == 1)
                    .Select(o => new NodeConnection(nodes[o], o > y ? EDirection.Up : EDirection.Down)).ToArray();
            Set(navmesh, "origin", kit.Rect("origin"));
            Set(navmesh, "minRadiusToBeWalkable", 1f);
            Set(navmesh, "gridSize", new Vector2Int(4, 4));
            Set(navmesh, "gridKeys", nodes.Select(n => n.Pos).ToArray());
            Set(navmesh, "gridNodes", nodes);
            // Activated only after gridKeys and gridNodes are set, so the component starts with a
            // complete grid.
            go.SetActive(true);
            return navmesh;
        }

        [Fact]
        public void ThePlayerRunsUpTheCorridorTillItsWallTurnsOnlyWhereTheWayIsOpenAndTheChaserRunsItDown()
        {
            using var kit = new PanelKit();
            var navmesh = Corridor(kit);
            var player = kit.Add<SolnoNia_AgentPlayer>("player");
            player.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
            Set(player, "distanceToTurn", 0.05f);
            var nodes = new System.Collections.Generic.List<Vector2Int>();
            player.OnNodeChanged += n => nodes.Add(n.Pos);
            bool killed = false;
            player.OnKilled += _ => killed = true;
            // The player starts on node (0, 0) facing up, and the test records each node it
            // reports through OnNodeChanged.
            player.Init(navmesh, 2f, Vector2Int.zero, Vector2.up);

            // Steered left on a node walled to the left, the player stands; up, it runs till the corridor's end.
            player.SetMoveDir(Vector2.left);
            player.Refresh();
            Assert.Equal(Vector3.zero, player.transform.position);
            player.SetMoveDir(Vector2.up);
            // 150 steps are far more than four unit moves need. The test expects the player to
            // stop exactly on (0, 4) and to report each of the five nodes once, in order.
            for (int i = 0; i < 150; i++) player.Refresh();
            Assert.Equal(new Vector3(0, 4, 0), player.transform.position);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, nodes.Select(n => n.y));

            // Back down to the first node, the chaser set at the far end runs down the corridor and catches it.
            player.SetMoveDir(Vector2.down);
            for (int i = 0; i < 150; i++) player.Refresh();
            Assert.Equal(Vector3.zero, player.transform.position);
            var chaser = kit.Add<SolnoNia_AgentAI>("chaser");
            Set(chaser, "contactRadius", 0.3f);
            // ~0 sets every bit, so the contact mask matches every layer, the player's included.
            Set(chaser, "layerMaskContact", (LayerMask)(~0));
            Set(chaser, "distanceToTurn", 0.05f);
            chaser.Init(navmesh, 2f, new Vector2Int(0, 4), player.transform);
            Assert.Equal(new Vector3(0, 4, 0), chaser.transform.position);
            // After 40 steps the chaser must have left the top node (below y 3.5) but must not yet
            // have touched the player at y 0.
            for (int i = 0; i < 40; i++) chaser.Refresh();
            Assert.False(killed);
            Assert.True(chaser.transform.position.y < 3.5f);
            // The loop stops as soon as OnKilled fires; 150 steps is only an upper bound.
            for (int i = 0; i < 150 && !killed; i++) chaser.Refresh();
            Assert.True(killed);
            kit.NoErrors();
        }

        [Fact]
        public void AFoundWayRunsFromItsStartNodeToItsEndNodeInOrder()
        {
            using var kit = new PanelKit();
            var navmesh = Corridor(kit);
            // The returned path includes both the start node and the end node.
            Assert.True(navmesh.HasFoundPath(Vector2Int.zero, new Vector2Int(0, 4), out var path));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, path.Select(n => n.Pos.y));
        }
    }
}
