/*
 * Sends system chat lines to players. Send splits text into pieces, and ToCastle scans every User
 * entity for connected players who own the castle or share its team and have alerts on. Init must
 * run before ToCastle, because it builds the query that ToCastle reads.
 */
using Il2CppInterop.Runtime;
using ProjectM;
using ProjectM.Network;
using NightBloom.Logic;
using Unity.Collections;
using Unity.Entities;

namespace NightBloom.Services;

/// Notifications are chat lines, sent through ServerChatUtils.SendSystemMessageToClient.
internal static class Notifier
{
    private static EntityQuery users;

    public static void Init()
    {
        var b = new EntityQueryBuilder(Unity.Collections.Allocator.Temp)
           .AddAll(new ComponentType(Il2CppType.Of<User>(), ComponentType.AccessMode.ReadOnly));
        users = Core.EntityManager.CreateEntityQuery(ref b);
        // The builder was allocated with temporary memory, so it is disposed once the query has
        // been created.
        b.Dispose();
    }

    public static void Send(User user, string text)
    {
        foreach (var piece in Ui.Fit(text, Ui.MaxBytes))
        {
            // Each piece goes out as its own system message.
            FixedString512Bytes message = piece;
            ServerChatUtils.SendSystemMessageToClient(Core.EntityManager, user, ref message);
        }
    }

    /// The castle's owner, and players on its team, if they turned alerts on,
    /// in their own language. With `alert` set, nothing is sent while
    /// notifications are switched off.
    public static int ToCastle(Unity.Entities.Entity team, Unity.Entities.Entity ownerUser,
        System.Func<string, string> make, bool alert)
    {
        if (alert && !Settings.Notifications.Value) return 0;
        int n = 0;
        using var all = users.ToEntityArray(Unity.Collections.Allocator.Temp);
        foreach (var entity in all)
        {
            var user = ECSExtensions.Read<User>(entity);
            if (!user.IsConnected) continue;

            bool ofTheCastle = entity == ownerUser;
            // With a null team, only the owner user counts. Otherwise the player's character must
            // exist and carry a TeamReference equal to the team.
            if (!ofTheCastle && team != Unity.Entities.Entity.Null)
            {
                var hero = user.LocalCharacter.GetEntityOnServer();
                ofTheCastle = hero != Unity.Entities.Entity.Null && Core.EntityManager.Exists(hero)
                    && ECSExtensions.Has<TeamReference>(hero)
                    && (Unity.Entities.Entity)ECSExtensions.Read<TeamReference>(hero).Value == team;
            }

            if (ofTheCastle && Players.AlertsOf(user.PlatformId))
            {
                Send(user, Ui.C("NightBloom", Ui.Violet) + Ui.C(" · ", Ui.Dim)
                    + make(Players.LanguageOf(user.PlatformId)));
                // The count returned is how many players were actually messaged.
                n++;
            }
        }
        return n;
    }
}
