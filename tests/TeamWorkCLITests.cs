/*
 * Drives the shared TeamWorkCLI instance through meetings, roles, chat, macros, TIM login and
 * audio, reading its notifications through callbacks. The constructor registers eleven callbacks
 * that turn notifications into lines in events or fill received and descriptions, and tests take
 * the lines in order with Next, which fails after 5 seconds without one. Because the instance
 * outlives each test, Dispose leaves and closes the meeting, empties both macro queues, resets the
 * recording, meeting-control and TIM switches, drains late events and unregisters the same
 * delegate objects. The Collection attribute keeps these tests from running in parallel with
 * others of that collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TeamWorkCLI;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The meeting jobs through TeamWorkCLI, called as MeetingUserManager, MeetingFunctionInit and
    /// the tool panels call it, over the conferencing stand-in (one meeting on this machine).
    /// </summary>
    [Collection("TeamWork")]
    public class TeamWorkCLITests : IDisposable
    {
        // The library's role bits of a member: bit n for role value n of SetUserRole.
        private const uint Attendee = 1, Host = 2, Presenter = 4;

        private readonly CTeamWorkCLIApi api = CTeamWorkCLIApi.GetInstance();
        /// <summary>
        /// Filled from the library's thread and taken by Next on the test thread;
        /// BlockingCollection makes that hand-over thread-safe.
        /// </summary>
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();
        private readonly List<CLICMacro> received = new List<CLICMacro>();
        private readonly List<string> descriptions = new List<string>();
        /// <summary>
        /// Each delegate is kept in a field so it stays alive while the native library holds it,
        /// and so Dispose can remove the very same object.
        /// </summary>
        private readonly CLIJoinConferenceCB joinCB;
        private readonly CLILeaveConferenceCB leaveCB;
        private readonly CLICloseConferenceCB closeCB;
        private readonly CLIRemoveClosedConfCB closedCB;
        private readonly CLIGetEachConferenceCB eachConfCB;
        private readonly CLIAddUserCB addUserCB;
        private readonly CLIRemoveUserCB removeUserCB;
        private readonly CLIModifyUserCB modifyUserCB;
        private readonly CLIReceiveChatMsgCB chatCB;
        private readonly CLIReceiveMacroCB macroCB;
        private readonly CLIShowOperationDescCB descCB;

        public TeamWorkCLITests()
        {
            // TIM is switched off before Init; only the TIM login test turns it on, and Dispose
            // turns it off again.
            api.SetIsUseTim(false);
            api.Init();
            joinCB = (r, u) => events.Add("join " + r);
            leaveCB = (r, u) => events.Add("leave " + r);
            closeCB = (r, u) => events.Add("close " + r);
            // The closed-meeting and conference-list callbacks pass UTF-16 string pointers, read
            // with PtrToStringUni.
            closedCB = id => events.Add("closed " + Marshal.PtrToStringUni(id));
            eachConfCB = (id, name, pwd, host, type, start) => events.Add(string.Join(" ", "conf", Marshal.PtrToStringUni(id),
                Marshal.PtrToStringUni(name), Marshal.PtrToStringUni(pwd), Marshal.PtrToStringUni(host)));
            addUserCB = (p, u) => events.Add("add " + User(p));
            removeUserCB = (p, u) => events.Add("remove " + User(p));
            modifyUserCB = (p, u) => events.Add("modify " + User(p));
            chatCB = Chat;
            macroCB = (op, p, u) => received.Add(CLICMacroFactory.CreateByCMacro(p));
            descCB = (p, u) => descriptions.Add(Marshal.PtrToStringUni(p));
            CCLINotifyCB notify = api.GetNotifyCB();
            notify.AddJoinConferenceCB(joinCB);
            notify.AddLeaveConferenceCB(leaveCB);
            notify.AddCloseConferenceCB(closeCB);
            notify.AddRemoveClosedConfCB(closedCB);
            notify.AddGetEachConferenceCB(eachConfCB);
            notify.AddAddUserCB(addUserCB);
            notify.AddRemoveUserCB(removeUserCB);
            notify.AddModifyUserCB(modifyUserCB);
            notify.AddReceiveChatMsgCB(chatCB);
            notify.AddReceiveMacroCB(macroCB);
            notify.AddShowOperationDescCB(descCB);
        }

        public void Dispose()
        {
            // Read before leaving so the meeting can still be closed by its ID afterwards.
            string id = api.GetConferenceObject().GetConferenceID();
            api.LeaveConference();
            api.CloseSpecifiedConference(id);
            CLICMacrosManager manager = api.GetMacroManager();
            manager.ClearSend();
            manager.ClearReceive();
            manager.SetRecord(false);
            api.SetMeetingCtrl(true);
            api.SetIsUseTim(false);
            // The library hands its events over on its own thread: let it finish before unregistering.
            string e;
            // Waits up to 300 ms per event and stops after a quiet gap, discarding lines no test
            // took.
            while (events.TryTake(out e, 300))
            {
            }
            CCLINotifyCB notify = api.GetNotifyCB();
            notify.RemoveJoinConferenceCB(joinCB);
            notify.RemoveLeaveConferenceCB(leaveCB);
            notify.RemoveCloseConferenceCB(closeCB);
            notify.RemoveRemoveClosedConfCB(closedCB);
            notify.RemoveGetEachConferenceCB(eachConfCB);
            notify.RemoveAddUserCB(addUserCB);
            notify.RemoveRemoveUserCB(removeUserCB);
            notify.RemoveModifyUserCB(modifyUserCB);
            notify.RemoveReceiveChatMsgCB(chatCB);
            notify.RemoveReceiveMacroCB(macroCB);
            notify.RemoveShowOperationDescCB(descCB);
        }

        private static string User(IntPtr p)
        {
            CLIConfUserInfo user = new CLIConfUserInfo();
            // Copies the native user record into managed fields; each line then reads name, id and
            // role bits.
            user.UnmanagedPtr2ManagedStru(p);
            return user.userName + " " + user.userID + " " + user.userRole;
        }

        private unsafe void Chat(IntPtr chatMsgInfo, IntPtr userData)
        {
            // The library hands over the address of a slot that holds the message record's address.
            CLIReceiveChatMsgInfo info = new CLIReceiveChatMsgInfo();
            info.UnmanagedPtr2ManagedStru(*(IntPtr*)chatMsgInfo);
            events.Add(string.Join(" ", "chat", info.userName, info.userID, info.strMsg, info.bIsPublic));
        }

        private string Next()
        {
            string e;
            Assert.True(events.TryTake(out e, 5000), "no event from the library");
            return e;
        }

        private List<CLIConfUserInfo> Members()
        {
            List<CLIConfUserInfo> members = new List<CLIConfUserInfo>();
            api.GetConferenceObject().GetMemberList(members);
            return members;
        }

        /// <summary>Creates a meeting hosted by Ann and takes its add and join events.</summary>
        private string CreateMeeting(string password)
        {
            Assert.Equal(0, api.NewConference("Review", password, "Ann"));
            // The creator is added with the Host bit and then joins with result 0, in this order.
            Assert.Equal("add Ann " + api.GetOwerId() + " " + Host, Next());
            Assert.Equal("join 0", Next());
            return api.GetConferenceObject().GetConferenceID();
        }

        [Fact]
        public void MeetingIsCreatedListedJoinedLeftAndClosed()
        {
            string id = CreateMeeting("pw");
            CCLIConferenceObject conf = api.GetConferenceObject();
            int me = api.GetOwerId();
            Assert.True(api.IsHost());
            Assert.Equal(new[] { "Review", "pw", "Ann", me.ToString() },
                new[] { conf.GetConferenceName(), conf.GetConferencePassword(), conf.GetHost(), conf.GetHostID() });
            Assert.Equal((uint)me, conf.GetCurUserID());
            Assert.Equal("Ann", api.GetNameFormId(me));
            Assert.Equal(Host, Members().Single().userRole);

            // The list comes back through eachConfCB, one line per meeting: ID, name, password and
            // host.
            api.GetConfList();
            Assert.Equal("conf " + id + " Review pw Ann", Next());

            // MeetingFunctionInit stamps the start time, then UpdateConfInfo clears the member list and
            // goes on reading the same object.
            conf.SetConfStartTime("2024-05-01 09:30:00");
            // ClearMemberList empties only the member list; the ID and start time stay on the same
            // object.
            conf.ClearMemberList();
            Assert.Empty(Members());
            Assert.Equal(new[] { id, "2024-05-01 09:30:00" }, new[] { conf.GetConferenceID(), conf.GetConfStartTime() });

            api.LeaveConference();
            // Leaving sends remove, then leave.
            Assert.Equal("remove Ann " + me + " " + Host, Next());
            Assert.Equal("leave 0", Next());
            Assert.Equal(0, api.JoinInConference(id, "pw", "Ann"));
            Assert.StartsWith("add Ann", Next());
            Assert.Equal("join 0", Next());
            // Rejoining under the creator's name makes the user host again.
            Assert.True(api.IsHost());

            // Closing as host gives close, remove, leave and closed in that order; the ID is then
            // refused by join.
            api.CloseConference();
            Assert.Equal("close 0", Next());
            Assert.StartsWith("remove Ann", Next());
            Assert.Equal("leave 0", Next());
            Assert.Equal("closed " + id, Next());
            Assert.NotEqual(0, api.JoinInConference(id, "pw", "Ann"));
        }

        [Fact]
        public void JoinCreateAndCloseRefuseWhatTheMeetingDoesNotAllow()
        {
            Assert.NotEqual(0, api.JoinInConference("no-such-meeting", "", "Bob"));
            string id = CreateMeeting("secret");
            // The creator is still in the meeting, so joining again is refused.
            Assert.NotEqual(0, api.JoinInConference(id, "secret", "Ann"));
            api.LeaveConference();
            Assert.StartsWith("remove Ann", Next());
            Assert.Equal("leave 0", Next());
            Assert.NotEqual(0, api.JoinInConference(id, "wrong", "Bob"));
            // A second meeting cannot be created while this one exists.
            Assert.NotEqual(0, api.NewConference("Other", "", "Bob"));

            Assert.Equal(0, api.JoinInConference(id, "secret", "Bob"));
            // A joiner who is not the creator gets the Attendee bit.
            Assert.Equal("add Bob " + api.GetOwerId() + " " + Attendee, Next());
            Assert.Equal("join 0", Next());
            Assert.False(api.IsHost());
            // A non-host's CloseConference leaves the meeting listed; Dispose closes it by ID.
            api.CloseConference();
            api.GetConfList();
            Assert.Equal("conf " + id + " Review secret Ann", Next());
        }

        [Fact]
        public void RoleChangesReachTheMemberListAndTheCallback()
        {
            string id = CreateMeeting("");
            api.LeaveConference();
            // These two calls take remove and leave; the next pair take the new member's add and
            // join.
            Next();
            Next();
            api.JoinInConference(id, "", "Bob");
            Next();
            Next();
            int me = api.GetOwerId();

            // The last argument is the new role value, seen as bits: 2 gives Presenter (4), then 1
            // gives Host (2); the middle argument repeats the previous value, 0 then 2.
            api.SetUserRole((uint)me, 0, 2);
            // An unknown user id changes nothing and sends no modify event, so the next two events
            // are both for this user.
            api.SetUserRole(999, 0, 2);
            api.SetUserRole((uint)me, 2, 1);
            Assert.Equal("modify Bob " + me + " " + Presenter, Next());
            Assert.Equal("modify Bob " + me + " " + Host, Next());
            Assert.Equal(Host, Members().Single().userRole);
            Assert.True(api.IsHost());
            Assert.Equal(me.ToString(), api.GetConferenceObject().GetHostID());
            // An unknown id gives an empty name.
            Assert.Equal("", api.GetNameFormId(999));
        }

        [Fact]
        public void ChatGoesToTheAddresseeThroughTheCallback()
        {
            CreateMeeting("");
            int me = api.GetOwerId();
            // Public messages go to the other members (there are none); an unknown user gets nothing.
            api.Chat("hello all", 0);
            api.Chat("host_open_forbidden_mode", 999);
            // ApplyPermission: a private message to the host, here the user itself.
            api.Chat("apply_permission_from_host", int.Parse(api.GetConferenceObject().GetHostID()));
            // Only the private message produces a chat line: sender name, id, text and bIsPublic
            // False.
            Assert.Equal("chat Ann " + me + " apply_permission_from_host False", Next());
        }

        [Fact]
        public void EachMacroKindIsRecordedSentAndReceived()
        {
            CreateMeeting("");
            CLICMacrosManager manager = api.GetMacroManager();
            CLICSectionMacro section = new CLICSectionMacro();
            section.SetShow(true);
            section.SetPercentage("X", "50");
            section.SetDirection("X", "-1");
            section.SetShowCappingPlane(true);
            section.SetShowRestPlane(true);
            section.SetUseSelected(true);
            section.SetSectionPara();
            CLIAnimationMacro play = CLIAnimationMacro.CreatePlay();
            play.SetPlaySpeed(2);
            play.SetIsLoop(true);
            play.SetPlayPercent(30);
            CLICWalkThoughMacro walk = new CLICWalkThoughMacro();
            walk.SetParameters("{\"Operator\":\"Show\",\"Camera\":\"{ PosX: 1 }\"}");
            CLICSceneMacro scene = new CLICSceneMacro();
            scene.SetRequestUserId(7);
            // Eighteen macros covering every kind; the checks on received below index into this
            // order.
            CLICMacro[] macros =
            {
                section, play, CLICExplosionMacro.CreateShow(1, 50), CLICShapeMacro.CreateOpenShape(),
                CLICShapeMacro.CreateSetShapeTransparent("a.svl", true), CLICGestureNoteMacro.CreateAddGestureNote("<n/>", true),
                walk, CLIFileMacro.CreateClose(), CLICViewMacro.CreateSetView(3), new CLICameraMacro(false), scene,
                CLICTextNoteMacro.CreateEditTextNote("g", "t"), CLISequenceNoteMacro.Open(), CLIMeasureDistanceMacro.CreateDeleteMeasureDistance("g"),
                CLIMeasureAngleMacro.Close(), CLIMarkMacro.CreateAddMark("u", "Ann"), CLISetRenderModeMacro.CreateShowTriangleLine(2, true),
                CLIMenuMacro.CreateExchangeHideShow(),
            };
            foreach (CLICMacro macro in macros)
            {
                macro.SetDescription("op");
                Assert.True(manager.Record(macro));
            }
            Assert.Equal(macros.Length, manager.SendCount());
            // SendMacros returns how many were sent and empties the send queue.
            Assert.Equal(macros.Length, manager.SendMacros());
            Assert.Equal(0, manager.SendCount());

            foreach (CLICMacro macro in macros)
            {
                Assert.True(manager.AddReceive(macro));
            }
            // Excute replays each received macro through the macro callback and empties the
            // receive queue.
            Assert.True(manager.Excute());
            Assert.Equal(0, manager.ReceiveCount());
            Assert.Equal(macros.Select(m => m.GetType()), received.Select(m => m.GetType()));
            Assert.Equal(macros.Select(m => m.GetOperation()), received.Select(m => m.GetOperation()));
            Assert.Equal(new[] { "Play", "Show", "Load", "OpenSequenceNote" },
                new[] { received[1].GetOperation(), received[2].GetOperation(), received[3].GetOperation(), received[12].GetOperation() });
            // Descriptions are prefixed with the sender's name and a colon; macros added locally
            // have none, hence ":op".
            Assert.Equal(Enumerable.Repeat(":op", macros.Length), descriptions);
            CLICSectionMacro gotSection = (CLICSectionMacro)received[0];
            // The cut plane was never set, so it reads false.
            Assert.True(gotSection.GetShow() && gotSection.GetShowCappingPlane() && !gotSection.GetShowCutPlane()
                && gotSection.GetShowRestPlane() && gotSection.GetUseSelected());
            Assert.Equal(new[] { "50", "-1" }, new[] { gotSection.GetPercentage("X"), gotSection.GetDirection("X") });
            CLIAnimationMacro gotPlay = (CLIAnimationMacro)received[1];
            Assert.True(gotPlay.GetIsLoop());
            Assert.Equal(new[] { 2f, 30f }, new[] { gotPlay.GetPlaySpeed(), gotPlay.GetPlayPercent() });
            CLICExplosionMacro gotExplosion = (CLICExplosionMacro)received[2];
            // GetType here is the explosion macro's own method returning its kind (1), not
            // object.GetType.
            Assert.Equal(new[] { 1, 50 }, new[] { gotExplosion.GetType(), gotExplosion.GetPercentage() });
            Assert.True(((CLICShapeMacro)received[4]).GetTransparentFlag());
            Assert.True(((CLICGestureNoteMacro)received[5]).GetIsShowSpacePoint());
            Assert.Equal("{ PosX: 1 }", ((CLICWalkThoughMacro)received[6]).GetCameraState());
            Assert.Equal(3, ((CLICViewMacro)received[8]).GetViewType());
            Assert.Equal(7u, ((CLICSceneMacro)received[10]).GetRequestUserId());
            Assert.True(((CLISetRenderModeMacro)received[16]).GetTriangleLineState());
            // A null native pointer yields no macro.
            Assert.Null(CLICMacroFactory.CreateByCMacro(IntPtr.Zero));

            // The file macro sent stays with the meeting and comes back when the user syncs.
            received.Clear();
            // Of the macros sent, only the file macro comes back on sync, and it now carries the
            // host's name as sender.
            api.SyncNotification();
            Assert.Equal(1, manager.ReceiveCount());
            manager.Excute();
            Assert.Equal("Close", Assert.IsType<CLIFileMacro>(received.Single()).GetOperation());
            Assert.Equal("Ann:op", descriptions.Last());
        }

        [Fact]
        public void RecordingSendingAndClearingFollowTheSwitches()
        {
            CLICMacrosManager manager = api.GetMacroManager();
            CLIFileMacro file = CLIFileMacro.CreateClose();
            CLICViewMacro view = CLICViewMacro.CreateRestoreView();
            manager.SetRecord(false);
            Assert.False(manager.IsRecord());
            // No meeting yet, and with recording off Record refuses.
            Assert.False(manager.Record(view));
            manager.SetRecord(true);
            Assert.True(manager.IsRecord());
            manager.Record(file);
            manager.Record(view);
            manager.Record(view);
            // Without a meeting SendMacros returns a negative value and keeps all three queued,
            // the duplicate included.
            Assert.True(manager.SendMacros() < 0);
            Assert.Equal(3, manager.SendCount());
            // RemoveSend removes both copies of view, leaving the file macro.
            manager.RemoveSend(view);
            Assert.Equal(1, manager.SendCount());
            manager.Record(view);
            manager.ClearSendExceptInit();
            // ClearSendExceptInit keeps one of the two queued entries.
            Assert.Equal(1, manager.SendCount());
            manager.ClearSend();
            Assert.Equal(0, manager.SendCount());

            CreateMeeting("");
            // With meeting control off, nothing recorded ends up queued or sent, and Excute
            // returns false.
            api.SetMeetingCtrl(false);
            manager.Record(view);
            Assert.Equal(0, manager.SendMacros());
            Assert.Equal(0, manager.SendCount());
            Assert.False(manager.Excute());
            manager.AddReceive(view);
            manager.ClearReceive();
            Assert.Equal(0, manager.ReceiveCount());
        }

        [Fact]
        public void AnimationMacroTellsWhichSettingsItCarries()
        {
            CLIAnimationMacro macro = CLIAnimationMacro.CreateSetParameters();
            macro.SetPlayPercent(40);
            // Each setter marks its setting as received; settings not set stay unmarked, and
            // GetIsLoop keeps its false default.
            Assert.True(macro.IsPlayPercentReceived());
            Assert.False(macro.IsPlaySpeedReceived() || macro.IsLoopReceived() || macro.IsPlayCameraReceived() || macro.GetIsLoop());
            macro.SetIsLoop(true);
            macro.SetIsPlayCamera(true);
            macro.SetAniParameters();
            // After SetAniParameters, loop and camera read both as received and as true.
            Assert.True(macro.IsLoopReceived() && macro.GetIsLoop() && macro.IsPlayCameraReceived() && macro.GetIsPlayCamera());
            Assert.False(macro.IsPlaySpeedReceived());
            Assert.Equal("SetParameters", macro.GetOperation());
        }

        [Fact]
        public void TimLoginNamesTheUserAndTheGroupNamesTheMeeting()
        {
            // SetSite returns nonzero for text that is not a site address and 0 for an https
            // address.
            Assert.NotEqual(0, api.SetSite("not a site"));
            Assert.Equal(0, api.SetSite("https://meeting.example"));
            api.SetIsUseTim(true);
            // User id, signature and display name; GetWebAccessUserName returns that name after
            // Login.
            api.SetTIMinUserInfo("u1", "sig", "Cat");
            api.Login();
            Assert.True(api.IsLogin());
            Assert.Equal("Cat", api.GetWebAccessUserName());
            api.SetTIMConfInfo("Design review", "", "u1", "2024-05-01 09:30:00");
            // With TIM on, NewConference's first argument becomes the meeting ID, while the name
            // and start time come from SetTIMConfInfo.
            Assert.Equal(0, api.NewConference("group-7", "", "Cat"));
            CCLIConferenceObject conf = api.GetConferenceObject();
            Assert.Equal(new[] { "group-7", "Design review", "2024-05-01 09:30:00" },
                new[] { conf.GetConferenceID(), conf.GetConferenceName(), conf.GetConfStartTime() });
        }

        [Fact]
        public void AudioAndVideoFollowTheSwitchesAndTheMute()
        {
            string id = CreateMeeting("");
            api.OpenAudio();
            api.OpenVideo();
            CLIConfUserInfo me = Members().Single();
            Assert.Equal(CLIAudioState.AUDIO_OPENED, me.audioState);
            // Opening video adds one channel ID to the member; closing it removes the ID.
            Assert.Single(me.vecChannelID);
            api.CloseAudio();
            api.CloseVideo();
            me = Members().Single();
            Assert.Equal(CLIAudioState.AUDIO_CLOSED, me.audioState);
            Assert.Empty(me.vecChannelID);

            // A muted meeting keeps an attendee's audio closed.
            api.SetIsForbidden(true);
            api.LeaveConference();
            // Rejoining under another name makes the user an attendee, whose OpenAudio the mute
            // overrides.
            api.JoinInConference(id, "", "Bob");
            api.OpenAudio();
            Assert.Equal(CLIAudioState.AUDIO_CLOSED, Members().Single().audioState);
        }
    }
}
