using System.IO;
using System.Linq;
using System.Text;
using Example;
using Example.Scenes;
using UnityEngine;
using World.Mobs;
using Xunit;

namespace Game.Tests
{
    public class DebugMobs3
    {
        [Fact]
        public void Worm()
        {
            var sb = new StringBuilder();
            string folder = "/tmp/mobsdbg/save4";
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Host.Start(folder);
            Application.logMessageReceived += (c, s, t) => { if (!c.Contains("LocationMobSpawner") && !c.StartsWith("Mob ID")) sb.AppendLine("LOG " + t + ": " + c + (t == LogType.Exception ? s : "")); };
            Host.Execute("click Play");
            var ctx = GameScene.Current;
            foreach (Mob other in Object.FindObjectsOfType<Mob>()) Object.Destroy(other.gameObject);
            var worm = Object.Instantiate(Assets.Prefab("Worm"), new Vector3(-4.6f, 0.3f, 0), Quaternion.identity).GetComponent<Worm>();
            for (int i = 0; i < 100; i++)
            {
                EngineLoop.Run(0.05f);
                if (i == 5) { var vp = worm.transform.Find("Vision point").position; var target = ctx.Player.transform.Find("Detection"); Vector2 d = target.position - vp; foreach (var h in Physics2D.RaycastAll(vp, d, d.magnitude, LayerMask.GetMask("Default", "player", "detectable enemy"))) sb.AppendLine("HIT " + h.collider.gameObject.name + " trig=" + h.collider.isTrigger + " dist=" + h.distance + " layer=" + h.collider.gameObject.layer); }
                var acid = (VitalStatsEngine.Indicator)SceneKit.Get(worm, "acidStat");
                sb.AppendLine($"t={Time.time:0.00} hp={ctx.Stats.Health.Value} eff={ctx.Effects.Effects.Length} worm={worm.transform.position} {worm.CurrentState?.GetType().Name} {SceneKit.Get(worm, "state")} acid={acid?.Value} anim={worm.GetComponent<Animator>().CurrentClip} parts=" + string.Join(" ", Object.FindObjectsOfType<World.AcidParticle>().Select(p => p.transform.position.ToString())));
            }
            File.WriteAllText("/tmp/mobsdbg/worm.txt", sb.ToString());
        }
    }
}
