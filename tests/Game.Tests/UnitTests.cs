/*
 * Drives the military-unit screens against a local GameServer that each test starts in its
 * constructor and stops in Dispose. The constructor points the cloud API at that server and clears
 * static login and unit state, so tests do not leak into one another. Helpers sign players in,
 * create units and applications, and read membership straight through PlayFab, then pump the
 * engine with Until until the callbacks arrive. UnitListPanel and MyUnitPanel build inactive panel
 * trees with their row templates wired in, so the code under test can clone rows once the panel is
 * activated.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using PlayFab;
using PlayFab.EntityModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J55–J58: military units.
public class UnitTests : GameTest, IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets its own server.
	/// </summary>
	readonly GameServer.Server server = GameServer.Server.Start(0);
	readonly MessageBoxCaller box;
	readonly PlayfabGroupLib groups;
	readonly UnitWWWLib unitWWW;

	public UnitTests()
	{
		// Must be set before any service component is added below, so those services talk to this
		// server.
		VelnodexCloudAPI.URL = server.Url;
		// These statics survive between tests, so they are cleared here.
		PlayfabLogin.playerPlayfabID = null;
		PlayfabLogin.playerEntityKey = null;
		PanelUnitItem.prev_time = -1f;
		MilitaryUnitManager.ResetUnitData();
		// The message box has no parent, under an object named Canvas. Other panels are parented
		// to it, and tests read its text.
		box = Panel<MessageBoxCaller>(null, "Canvas");
		box.gameObject.AddComponent<VelnodexCloudDataSaveRestoreManager>();
		GlobalPilotProfile._ReadDataFromPrefs();
		var services = new GameObject("Services");
		services.AddComponent<PlayfabLib>();
		groups = services.AddComponent<PlayfabGroupLib>();
		unitWWW = services.AddComponent<UnitWWWLib>();
	}

	public void Dispose()
	{
		server.Stop();
		// Tests lower this static page size, so it is put back after each one.
		PanelUnitManager.page_limit = 25;
	}

	// ---- J55 ----

	[Fact]
	public void The_unit_list_pages_through_the_server_shows_a_unit_and_sends_an_application()
	{
		string tigers = MakeUnit("Leader1", "FLTG", "Flying Tigers");
		MakeUnit("Leader2", "BLKS", "Black Sheep");
		MakeUnit("Leader3", "REDB", "Red Barons");
		SignIn("Rookie");
		// With a page size of 2, the three units split into pages of two rows and one row.
		PanelUnitManager.page_limit = 2;
		var units = UnitListPanel(box);
		Until(() => units.allUnitContentPanel.childCount == 2 && units.totalUnitCount == 3);
		Assert.Equal(3, units.totalUnitCount);

		units.buttonNextPage();
		Until(() => units.allUnitContentPanel.childCount == 1);
		Engine.Step(0.02f);
		Assert.False(units.buttonNext.gameObject.activeSelf);
		// The last page's single row shows rank #3, so ranking continues across pages rather than
		// restarting.
		Assert.Equal("#3", units.allUnitContentPanel.GetChild(0).GetComponent<PanelUnitItem>().txtRank.text);

		units.buttonPrevPage();
		// Waits until the first page is back and its first row is the first unit created.
		Until(() => units.allUnitContentPanel.childCount == 2 && units.allUnitContentPanel.GetChild(0).GetComponent<PanelUnitItem>().groupID == tigers);
		var row = units.allUnitContentPanel.GetChild(0).GetComponent<PanelUnitItem>();
		row.detailButton_Click();
		// Detail loading is done when the apply button shows, the leader's row is listed and the
		// tag is filled.
		Until(() => row.buttonApply.gameObject.activeSelf && row.memberContentPanel.childCount == 1 && row.unitTag.text != "");
		Assert.Equal("[ FLTG ]", row.unitTag.text);
		Assert.Equal("Leader1", row.memberContentPanel.GetChild(0).GetComponent<PanelMemberItem>().playerName);

		units.ApplyButton_Click();
		Until(() => box.messageText.text == "Application has been sent for approval!");
		Assert.Equal("Application has been sent for approval!", box.messageText.text);
	}

	[Fact]
	public void A_member_of_a_unit_cannot_apply_to_another_and_a_full_unit_offers_no_apply()
	{
		MakeUnit("Leader1", "FLTG", "Flying Tigers");
		// With a maximum of one member, the unit made next is full with just its leader.
		server.UnitMemberMax = 1;
		string full = MakeUnit("Leader2", "BLKS", "Black Sheep");
		// MakeUnit left Leader2 signed in, so the browsing player already belongs to a unit.
		var units = UnitListPanel(box);   // Leader2, in his own unit, browses
		Until(() => units.allUnitContentPanel.childCount == 2);
		var row = units.allUnitContentPanel.GetComponentsInChildren<PanelUnitItem>().First(r => r.groupID != full);

		row.detailButton_Click();
		Until(() => row.memberContentPanel.childCount == 1);
		// A short run lets the apply button take its final state after the member row appears.
		Engine.Run(0.1f);
		Assert.False(row.buttonApply.gameObject.activeSelf);
		units.ApplyButton_Click();
		Until(() => box.messageText.text.StartsWith("You are already a member"));
		Assert.StartsWith("You are already a member of a different unit.", box.messageText.text);

		// A player with no unit, to check that a full unit still hides apply for him.
		SignIn("Rookie");
		var fullRow = units.allUnitContentPanel.GetComponentsInChildren<PanelUnitItem>().First(r => r.groupID == full);
		Engine.Run(0.6f);
		fullRow.detailButton_Click();
		Until(() => fullRow.memberContentPanel.childCount == 1);
		Engine.Run(0.1f);
		Assert.False(fullRow.buttonApply.gameObject.activeSelf);
	}

	// ---- J56 ----

	[Fact]
	public void A_unit_is_created_with_its_roles_and_record_for_a_cost_by_the_number_of_units()
	{
		MakeUnit("Leader1", "FLTG", "Flying Tigers");
		MakeUnit("Leader2", "BLKS", "Black Sheep");
		MakeUnit("Leader3", "REDB", "Red Barons");
		SignIn("Founder");
		// A victory count and 1000 gold are put in place before unit creation is attempted.
		VelnodexCloud.SetInt("usa_profile_victory", 10);
		GlobalPilotProfile.SetGoldAmount(1000);
		PanelUnitManager.page_limit = 2;
		Panel<MilitaryUnitManager>(box, "Main");
		var units = UnitListPanel(box);
		var my = MyUnitPanel(units);
		var create = Panel<PanelUnitCreate>(units, "Create");
		// The create panel is wired to the same list and My Unit panels, so the test can see both
		// refresh.
		create.playfabGroup = groups;
		create.unitManager = units;
		create.myUnitManager = my;
		Until(() => units.totalUnitCount == 3);

		create.inpName.text = "Desert Rats";
		create.inpTag.text = "DR";
		create.inpEmail.text = "founder@mail.example";
		create.SaveButtonClick();
		// Both length errors come back together in one message, and nothing is charged.
		Assert.Equal("Unit's NAME must be at least 8 characters.\nUnit's TAG must be at least 4 characters.", box.messageText.text);

		create.inpTag.text = "DRAT";
		create.SaveButtonClick();
		// Once the tag is long enough, validation passes and a priced confirmation is asked. Yes
		// below accepts it.
		Assert.Equal("Create this military unit will cost you: 300G.\nDo you want to continue?", box.messageText.text);
		box.YesButtonClick();
		Until(() => my.txtUnitName.text == "Desert Rats" && my.memberContentPanel.childCount == 1);

		Assert.False(create.gameObject.activeSelf);
		// Gold goes from 1000 to 700, the 300G quoted above.
		Assert.Equal(700, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal("DRAT", MilitaryUnitManager.myUnitTag);
		Assert.Equal("Commander", MilitaryUnitManager.myUnitRoleName);
		// The list count refreshes from three units to four.
		Until(() => units.totalUnitCount == 4);
		Assert.Equal(4, units.totalUnitCount);
	}

	// ---- J57 ----

	[Fact]
	public void My_unit_lists_members_and_applicants_accepts_one_and_saves_the_notice_and_a_report()
	{
		string id = MakeUnit("Commander", "FLTG", "Flying Tigers");
		SignIn("Rookie");
		// Rookie applies while signed in. The commander signs back in to review the application.
		Apply(id);
		SignIn("Commander");
		var main = Panel<MilitaryUnitManager>(box, "Main");
		var my = MyUnitPanel(box);
		Until(() => main.btnMyUnit.activeSelf);

		my.gameObject.SetActive(true);
		Until(() => my.memberContentPanel.childCount == 1 && my.memberPendingContentPanel.childCount == 1);
		Assert.Equal("Flying Tigers", my.txtUnitName.text);
		Assert.True(my.btnEditNotice.gameObject.activeSelf);
		// The chat log is expected to hold a single joined line with the group id in brackets.
		Assert.Equal("[" + id + "] joined\n", my.GetComponentInChildren<UnitChatController>().chatLog.text);

		my.memberPendingContentPanel.GetChild(0).GetComponent<PanelMemberItem>().acceptButton_Click();
		// Accepting asks for confirmation first.
		box.YesButtonClick();
		Until(() => my.memberContentPanel.childCount == 2 && my.memberPendingContentPanel.childCount == 0);
		Assert.Equal("Rookie's application is now accepted.", box.messageText.text);
		Assert.Equal(2, my.mygroupMemberCount);

		var notice = my.GetComponentsInChildren<PanelNoticeEditScript>(true).Single();
		notice.gameObject.SetActive(true);
		notice.inpNotice.text = "Sortie at 2000 & escort";
		notice.SaveButton_click();
		// Two seconds pass before polling for the saved notice.
		Engine.Run(2f);
		Until(() => my.mygroupNotice == "Sortie at 2000 & escort");
		Assert.Equal("Sortie at 2000 & escort", my.inpNotice.text);

		my.GetComponentInChildren<PanelMyUnitReportAbuse>().ReportButton_Click();
		box.inputField.text = "spam in the chat";
		box.OKButtonClick();
		Engine.Run(2f);
		// Two mails are expected: the report to the support address with the typed text, then one
		// to the commander's address.
		Until(() => server.Mails.Count == 2);
		Assert.Equal(PanelMyUnitReportAbuse.solmenixSupportEmail, server.Mails[0].To);
		Assert.Contains("spam in the chat", server.Mails[0].Body);
		Assert.Equal("commander@mail.example", server.Mails[1].To);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void A_member_leaving_is_removed_and_the_last_admin_leaving_dissolves_the_unit()
	{
		string id = MakeUnit("Commander", "FLTG", "Flying Tigers");
		SignIn("Rookie");
		var rookie = PlayfabLogin.playerEntityKey;
		Apply(id);
		SignIn("Commander");
		// The application is accepted straight through the API, so Rookie is already a member
		// before any panel opens.
		PlayFabEntityAPI.AcceptGroupApplication(new AcceptGroupApplicationRequest { Group = PlayfabGroupLib.EntityKeyMaker(id), Entity = rookie }, r => { }, null);
		Engine.Step(0.02f);
		Panel<MilitaryUnitManager>(box, "Main");
		var units = UnitListPanel(box);
		var my = MyUnitPanel(units);

		// Rookie leaves first as an ordinary member, then the commander as the last admin. After
		// each leave, the signed-in player must belong to no group.
		foreach (string player in new[] { "Rookie", "Commander" })
		{
			SignIn(player);
			my.gameObject.SetActive(true);
			Until(() => my.memberContentPanel.childCount > 0);
			my.GetComponentInChildren<ButtonLeaveUnitController>().LeaveUnitButton_click();
			box.YesButtonClick();
			Until(() => !my.gameObject.activeSelf);
			Assert.Empty(Membership());
		}
		// After the last admin leaves, the unit's web record is gone and fetching it returns empty
		// text.
		Until(() => Wait(unitWWW.UnitGet(id)).text == "");
		Assert.Equal("", Wait(unitWWW.UnitGet(id)).text);
		Assert.Empty(Engine.Errors);
	}

	// ---- J58 ----

	[Fact]
	public void A_room_is_posted_as_a_unit_invitation_and_joined_from_the_list()
	{
		// Room and mission state that the invitation text and the join are expected to carry.
		MilitaryUnitManager.myUnitID = "G1";
		Global.TerrainPrefabName = "Midway";
		Global.SelectedMissionPrefabName = "Convoy";
		Global.playerSide = 1;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		// The terrain prefab is registered under the path the mission loader looks up.
		Resources.Add("Terrains/Midway", Engine.Prefab(new GameObject("Midway")));
		// Offline mode lets the room be created without a connection. The two custom properties
		// are both zero, as the expected "0 Allies vs 0 Axis" text shows.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.playerName = "Maverick";
		PhotonNetwork.CreateRoom("Room7", new RoomOptions { MaxPlayers = 8, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "1", 0 }, { "2", 0 } } }, null);
		var host = new GameObject("Room");
		host.AddComponent<MissionLoader>();
		host.AddComponent<RoomStats>();
		var invite = host.AddComponent<UnitGameInvitationCreate>();
		Engine.Step(0.02f);

		invite.InviteMembersButton_clicked();
		// A different callsign, so the list is read as another unit member would see it.
		GlobalPilotProfile.profileCallsign = "Wingman";   // a unit member elsewhere
		new GameObject("Menu").AddComponent<GlobalGamePlayInterface>();
		var list = Panel<UnitGameInvitationList>(box, "Invitations");
		Engine.Step(0.02f);
		Until(() => list.panelInvitation.activeSelf);

		// The single option combines difficulty, terrain, host name and the two side counts.
		Assert.Equal("Realistic - Midway  - by - Maverick (0 Allies vs 0 Axis)", list.dropInvitation.options.Single().text);
		list.JoinButtonClick();
		Engine.Step(0.02f);
		// Joining stores the room name, sets the mission and loads MainGamePlay with the
		// invitation's difficulty.
		Assert.Equal("Room7", RoomSelectPanelController.presetRoomName);
		Assert.Equal("Convoy", Global.SelectedMissionPrefabName);
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
		Assert.Equal(GlobalGamePlayInterface.GameDiffMode.Realistic, GlobalGamePlayInterface.gameDiffMode);
		// Clears the static room name so later tests do not start with it.
		RoomSelectPanelController.presetRoomName = string.Empty;
	}

	// ---- helpers ----

	// A player of the title signed in through the game's PlayfabLib, with his display name.
	void SignIn(string name)
	{
		// Each player's email comes from his name, so signing in the same name again reaches the
		// same account.
		string email = name.ToLower() + "@mail.example";
		bool done = false;
		// Credentials are dropped first, so the previous player's session is not reused.
		PlayFabClientAPI.ForgetAllCredentials();
		// If login fails, the account is created and login is tried once more.
		UnityEngine.Object.FindObjectOfType<PlayfabLib>().LoginWithEmailAddress(email, "secret1", r => done = true, e => {
			PlayFabClientAPI.CreateAccountForTest(email, "secret1");
			UnityEngine.Object.FindObjectOfType<PlayfabLib>().LoginWithEmailAddress(email, "secret1", r => done = true, null);
		});
		Until(() => done);
		// The display name is set after login and given one frame to apply.
		PlayFabClientAPI.UpdateUserTitleDisplayName(new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest { DisplayName = name }, r => { }, null);
		Engine.Step(0.02f);
	}

	// Another player's unit, made as PanelUnitCreate makes it: the group, its officer role and the web record.
	string MakeUnit(string leader, string tag, string name)
	{
		SignIn(leader);
		string id = null;
		// The group name is the unit's tag, and the returned id identifies the unit everywhere
		// else.
		PlayFabEntityAPI.CreateGroup(new CreateGroupRequest { GroupName = tag }, r => id = r.Group.Id, null);
		Until(() => id != null);
		// Adds the officer role to the new group.
		PlayFabEntityAPI.CreateRole(new CreateGroupRoleRequest { Group = PlayfabGroupLib.EntityKeyMaker(id), RoleId = "officers", RoleName = "Officer" }, r => { }, null);
		// Wait blocks until the web record for the group id is stored.
		Wait(unitWWW.UnitCreate(id, tag, name, "Fight on", "A unit", leader.ToLower() + "@mail.example"));
		return id;
	}

	void Apply(string groupId)
	{
		bool done = false;
		// Applies as whichever player is signed in at the time.
		PlayFabEntityAPI.ApplyToGroup(new ApplyToGroupRequest { Group = PlayfabGroupLib.EntityKeyMaker(groupId) }, r => done = true, null);
		Until(() => done);
	}

	System.Collections.Generic.List<GroupWithRoles> Membership()
	{
		System.Collections.Generic.List<GroupWithRoles> groups = null;
		// Lists the groups of the player signed in at the time.
		PlayFabEntityAPI.ListMembership(new ListMembershipRequest(), r => groups = r.Groups, null);
		Until(() => groups != null);
		return groups;
	}

	// The unit list, with its row template (a detail toggle and a member-row template inside).
	PanelUnitManager UnitListPanel(Component parent)
	{
		// Panels are made inactive so every field is wired before activation triggers loading, at
		// the end of this helper.
		var units = Panel<PanelUnitManager>(parent, "Units", false);
		units.playfab = groups;
		var item = Panel<PanelUnitItem>(units, "UnitItem", false);
		// The row template gets a toggle that starts on and a color controller with its own image.
		item.gameObject.AddComponent<Toggle>().isOn = true;
		item.gameObject.AddComponent<UIImageSelectColorController>().targetImage = item.gameObject.AddComponent<Image>();
		var member = Panel<PanelMemberItem>(item, "MemberItem", false);
		// Member rows inside the unit list have no edit button.
		member.editButton = null;
		item.memberItem_prefab = member.gameObject;
		units.unit_item_prefab = item.gameObject;
		units.gameObject.SetActive(true);
		return units;
	}

	// The My Unit panel (closed), with its member and applicant row templates, chat, notice editor,
	// member editor, abuse report and leave button.
	static PanelMyUnitManager MyUnitPanel(Component parent)
	{
		// Stays closed until a test activates it, which starts loading the player's unit.
		var my = Panel<PanelMyUnitManager>(parent, "MyUnit", false);
		var chat = Panel<UnitChatController>(my, "Chat");
		var edit = Panel<PanelMemberEditManager>(my, "MemberEdit", false);
		var member = Panel<PanelMemberItem>(my, "MemberItem", false);
		// Member rows open the shared member editor and colour themselves by role.
		member.panelPlayerEdit = edit;
		member.gameObject.AddComponent<Image>();
		member.gameObject.AddComponent<PanelMemberItemColorRole>();
		my.memberItem_prefab = member.gameObject;
		var pending = Panel<PanelMemberItem>(my, "PendingItem", false);
		// Applicant rows have no edit button.
		pending.editButton = null;
		my.memberPendingItem_prefab = pending.gameObject;
		// The leave button, notice editor and abuse report all point back to this panel. The
		// report also reads the chat panel's log.
		Panel<ButtonLeaveUnitController>(my, "Leave").panelMyUnit = my;
		Panel<PanelNoticeEditScript>(my, "NoticeEdit", false).myUnit = my;
		var report = Panel<PanelMyUnitReportAbuse>(my, "Report");
		report.myUnit = my;
		report.chatLog = chat.chatLog;
		return my;
	}



}
