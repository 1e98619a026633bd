/*
 * Plays the mining scene as a console run: it builds and loads the scene, hooks printouts to coin,
 * progress and level changes, and prints the starting level and texts. It then makes 40 taps, one
 * upgrade, and 20 more taps, and prints the totals. The hooks are added after Load, so nothing
 * raised during the first frame is printed.
 */
using System;
using StandIns;

namespace Example
{
    /// <summary>Plays the mining screen on the stand-in host: taps, one upgrade press, more taps.</summary>
    public static class Program
    {
        public static void Main()
        {
            MiningScene scene = new MiningScene().Load();
            scene.Coins.OnValueChanged += coins => Console.WriteLine("coins: " + coins);
            scene.Rig.onMiningProgressUpdate.AddListener(progress => Console.WriteLine("mining progress: " + progress.ToString("0.00")));
            scene.RigLevel.OnValueChanged += level => Console.WriteLine("rig level: " + level + " (" + scene.EarningsText.text + ")");
            Console.WriteLine("rig level: " + scene.RigLevel.Value + " (" + scene.EarningsText.text + ", " + scene.PriceText.text + ")");

            for (int tap = 0; tap < 40; tap++)
                scene.Tap();
            Console.WriteLine("upgrade press");
            // Calls Upgrade on the rig directly, not through the upgrade button.
            scene.Rig.Upgrade();
            for (int tap = 0; tap < 20; tap++)
                scene.Tap();
            Console.WriteLine("clicks: " + scene.ClickCount.Value + ", coins: " + scene.Coins.Value + ", rig level: " + scene.RigLevel.Value);
        }
    }
}
