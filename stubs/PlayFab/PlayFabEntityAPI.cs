// Stand-in for the PlayFab Unity SDK's PlayFabEntityAPI (the group calls of SDK 2.4x), answered by the in-memory title back end, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.EntityModels;

namespace PlayFab
{
	/// <summary>
	/// extraHeaders is ignored by every call in this class, while the SDK sends them as HTTP
	/// headers with the request.
	/// </summary>
	public static class PlayFabEntityAPI
	{
		// A new group has the roles "admins" and "members", with the creator in admins, as PlayFab makes it.
		public static void CreateGroup(CreateGroupRequest request, Action<CreateGroupResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// A call made before login fails here through the error callback on a later frame,
			// with NotAuthenticated; the SDK throws a PlayFabException at once instead.
			Title.Call("/Group/CreateGroup", request, resultCallback, errorCallback, customData, true, s => {
				var creator = Title.Player(request.Entity, s);
				if (string.IsNullOrEmpty(request.GroupName)) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The GroupName field is required.", "GroupName");
				if (Title.Groups.Exists(g => g.Name == request.GroupName)) throw new PlayFabFailure(PlayFabErrorCode.GroupNameNotAvailable, "Group name is already in use");
				var group = new Group { Id = Title.NewId(), Name = request.GroupName };
				var admins = new Role { Id = Title.AdminRole, Name = "Administrators" };
				admins.Members.Add(creator);
				group.Roles.Add(admins);
				group.Roles.Add(new Role { Id = Title.MemberRole, Name = "Members" });
				Title.Groups.Add(group);
				return new CreateGroupResponse { Group = group.Key(), GroupName = group.Name };
			});
		}

		public static void DeleteGroup(DeleteGroupRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// Any logged-in caller may delete any group here, and no call in this class checks the
			// caller's role; PlayFab checks that the caller's role in the group grants the
			// permission for this and for changes to roles, members, applications and invitations.
			Title.Call("/Group/DeleteGroup", request, resultCallback, errorCallback, customData, true, s => {
				Title.Groups.Remove(Title.FindGroup(request.Group));
				return new EmptyResult();
			});
		}

		public static void CreateRole(CreateGroupRoleRequest request, Action<CreateGroupRoleResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/CreateRole", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				if (string.IsNullOrEmpty(request.RoleId)) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The RoleId field is required.", "RoleId");
				if (g.FindRole(request.RoleId) != null) throw new PlayFabFailure(PlayFabErrorCode.DuplicateRoleId, "Role ID is already in use");
				if (g.Roles.Exists(r => r.Name == request.RoleName)) throw new PlayFabFailure(PlayFabErrorCode.RoleNameNotAvailable, "Role name is already in use");
				g.Roles.Add(new Role { Id = request.RoleId, Name = request.RoleName });
				return new CreateGroupRoleResponse { RoleId = request.RoleId, RoleName = request.RoleName };
			});
		}

		public static void UpdateRole(UpdateGroupRoleRequest request, Action<UpdateGroupRoleResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/UpdateRole", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var role = RoleOf(g, request.RoleId);
				if (g.Roles.Exists(r => r != role && r.Name == request.RoleName)) throw new PlayFabFailure(PlayFabErrorCode.RoleNameNotAvailable, "Role name is already in use");
				role.Name = request.RoleName;
				return new UpdateGroupRoleResponse();
			});
		}

		// Moves the members that are in the origin role (the member role when none is named) to the destination role.
		public static void ChangeMemberRole(ChangeMemberRoleRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/ChangeMemberRole", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var from = RoleOf(g, request.OriginRoleId ?? Title.MemberRole);
				var to = RoleOf(g, request.DestinationRoleId);
				foreach (var key in request.Members ?? new List<EntityKey>())
				{
					var a = Title.Player(key, s);
					if (from != to && from.Members.Remove(a) && !to.Members.Contains(a)) to.Members.Add(a);
				}
				return new EmptyResult();
			});
		}

		public static void ListGroupMembers(ListGroupMembersRequest request, Action<ListGroupMembersResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/ListGroupMembers", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				return new ListGroupMembersResponse { Members = g.Roles.Select(r => new EntityMemberRole {
					RoleId = r.Id, RoleName = r.Name, Members = r.Members.Select(a => a.WithLineage()).ToList() }).ToList() };
			});
		}

		public static void RemoveMembers(RemoveMembersRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/RemoveMembers", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				foreach (var key in request.Members ?? new List<EntityKey>()) g.RemoveMember(Title.Player(key, s));
				return new EmptyResult();
			});
		}

		// A blocked entity leaves the group, loses its application and invitation, and can neither apply nor be invited.
		public static void BlockEntity(BlockEntityRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/BlockEntity", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var a = Required(request.Entity, s);
				g.RemoveMember(a);
				g.Applications.Remove(a);
				g.Invitations.Remove(a);
				g.Blocked.Add(a);
				return new EmptyResult();
			});
		}

		public static void ApplyToGroup(ApplyToGroupRequest request, Action<ApplyToGroupResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/ApplyToGroup", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var a = Title.Player(request.Entity, s);
				CanJoin(g, a);
				if (!g.Applications.Contains(a)) g.Applications.Add(a);
				return new ApplyToGroupResponse { Entity = a.WithLineage(), Group = g.Key() };
			});
		}

		public static void AcceptGroupApplication(AcceptGroupApplicationRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/AcceptGroupApplication", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var a = Required(request.Entity, s);
				if (!g.Applications.Contains(a)) throw new PlayFabFailure(PlayFabErrorCode.GroupApplicationNotFound, "Group application not found");
				Join(g, a, Title.MemberRole);
				return new EmptyResult();
			});
		}

		public static void RemoveGroupApplication(RemoveGroupApplicationRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/RemoveGroupApplication", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				if (!g.Applications.Remove(Required(request.Entity, s))) throw new PlayFabFailure(PlayFabErrorCode.GroupApplicationNotFound, "Group application not found");
				return new EmptyResult();
			});
		}

		public static void ListGroupApplications(ListGroupApplicationsRequest request, Action<ListGroupApplicationsResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/ListGroupApplications", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				return new ListGroupApplicationsResponse { Applications = g.Applications.Select(a => new GroupApplication { Entity = a.WithLineage(), Group = g.Key() }).ToList() };
			});
		}

		public static void InviteToGroup(InviteToGroupRequest request, Action<InviteToGroupResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/InviteToGroup", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var a = Required(request.Entity, s);
				var role = RoleOf(g, request.RoleId ?? Title.MemberRole);
				CanJoin(g, a);
				g.Invitations[a] = role.Id;
				return new InviteToGroupResponse { Group = g.Key(), InvitedEntity = a.WithLineage(), RoleId = role.Id };
			});
		}

		public static void AcceptGroupInvitation(AcceptGroupInvitationRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/AcceptGroupInvitation", request, resultCallback, errorCallback, customData, true, s => {
				var g = Title.FindGroup(request.Group);
				var a = Title.Player(request.Entity, s);
				string roleId;
				if (!g.Invitations.TryGetValue(a, out roleId)) throw new PlayFabFailure(PlayFabErrorCode.GroupInvitationNotFound, "Group invitation not found");
				Join(g, a, g.FindRole(roleId) != null ? roleId : Title.MemberRole);
				return new EmptyResult();
			});
		}

		// The groups the entity (the caller when none is named) belongs to, each with the entity's roles in it.
		public static void ListMembership(ListMembershipRequest request, Action<ListMembershipResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Group/ListMembership", request, resultCallback, errorCallback, customData, true, s => {
				var a = Title.Player(request.Entity, s);
				return new ListMembershipResponse { Groups = Title.Groups.Where(g => g.IsMember(a)).Select(g => new GroupWithRoles {
					Group = g.Key(), GroupName = g.Name,
					Roles = g.Roles.Where(r => r.Members.Contains(a)).Select(r => new GroupRole { RoleId = r.Id, RoleName = r.Name }).ToList() }).ToList() };
			});
		}

		// The entity's outstanding applications to groups.
		public static void ListMembershipOpportunities(ListMembershipOpportunitiesRequest request, Action<ListMembershipOpportunitiesResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// Only applications are listed here, while PlayFab's ListMembershipOpportunities also
			// returns the entity's outstanding invitations.
			Title.Call("/Group/ListMembershipOpportunities", request, resultCallback, errorCallback, customData, true, s => {
				var a = Title.Player(request.Entity, s);
				return new ListMembershipOpportunitiesResponse { Applications = Title.Groups.Where(g => g.Applications.Contains(a))
					.Select(g => new GroupApplication { Entity = a.WithLineage(), Group = g.Key() }).ToList() };
			});
		}

		static Role RoleOf(Group g, string roleId)
		{
			var role = g.FindRole(roleId);
			if (role == null) throw new PlayFabFailure(PlayFabErrorCode.RoleDoesNotExist, "Role " + roleId + " does not exist");
			return role;
		}

		static Account Required(EntityKey key, Account session)
		{
			if (key == null) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The Entity field is required.", "Entity");
			return Title.Player(key, session);
		}

		static void CanJoin(Group g, Account a)
		{
			if (g.Blocked.Contains(a)) throw new PlayFabFailure(PlayFabErrorCode.EntityBlockedByGroup, "The entity is blocked by the group");
			if (g.IsMember(a)) throw new PlayFabFailure(PlayFabErrorCode.EntityIsAlreadyMember, "The entity is already a member of the group");
		}

		static void Join(Group g, Account a, string roleId)
		{
			CanJoin(g, a);
			g.FindRole(roleId).Members.Add(a);
			g.Applications.Remove(a);
			g.Invitations.Remove(a);
		}
	}
}
