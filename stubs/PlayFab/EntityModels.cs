// Stand-in for the PlayFab Unity SDK's PlayFab.EntityModels (entity keys and the group models, SDK 2.4x), written for this project.
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.EntityModels
{
	/// <summary>
	/// Entity keys and the request and response models of the group calls (creating and deleting
	/// groups, roles, members, applications, invitations and membership lists), as plain field
	/// holders. The type enum has three entity types, where the SDK's also has others such as title
	/// and character, and each model keeps only a few of the SDK's fields.
	/// </summary>
	public enum EntityTypes { master_player_account, title_player_account, group }

	public class EntityKey { public string Id; public EntityTypes? Type; public string TypeString; }
	public class EntityWithLineage { public EntityKey Key; public Dictionary<string, EntityKey> Lineage; }
	public class GroupRole { public string RoleId; public string RoleName; }
	public class GroupWithRoles { public EntityKey Group; public string GroupName; public List<GroupRole> Roles; }
	public class EntityMemberRole { public string RoleId; public string RoleName; public List<EntityWithLineage> Members; }
	public class GroupApplication { public EntityWithLineage Entity; public EntityKey Group; }

	public class EmptyResult : PlayFabResultCommon { }

	public class CreateGroupRequest : PlayFabRequestCommon { public EntityKey Entity; public string GroupName; }
	public class CreateGroupResponse : PlayFabResultCommon { public EntityKey Group; public string GroupName; }
	public class DeleteGroupRequest : PlayFabRequestCommon { public EntityKey Group; }

	public class CreateGroupRoleRequest : PlayFabRequestCommon { public EntityKey Group; public string RoleId; public string RoleName; }
	public class CreateGroupRoleResponse : PlayFabResultCommon { public string RoleId; public string RoleName; }
	public class UpdateGroupRoleRequest : PlayFabRequestCommon { public EntityKey Group; public string RoleId; public string RoleName; }
	public class UpdateGroupRoleResponse : PlayFabResultCommon { }
	public class ChangeMemberRoleRequest : PlayFabRequestCommon { public EntityKey Group; public List<EntityKey> Members; public string OriginRoleId; public string DestinationRoleId; }

	public class ListGroupMembersRequest : PlayFabRequestCommon { public EntityKey Group; }
	public class ListGroupMembersResponse : PlayFabResultCommon { public List<EntityMemberRole> Members; }
	public class RemoveMembersRequest : PlayFabRequestCommon { public EntityKey Group; public List<EntityKey> Members; }
	public class BlockEntityRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; }

	public class ApplyToGroupRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; }
	public class ApplyToGroupResponse : PlayFabResultCommon { public EntityWithLineage Entity; public EntityKey Group; }
	public class AcceptGroupApplicationRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; }
	public class RemoveGroupApplicationRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; }
	public class ListGroupApplicationsRequest : PlayFabRequestCommon { public EntityKey Group; }
	public class ListGroupApplicationsResponse : PlayFabResultCommon { public List<GroupApplication> Applications; }

	public class InviteToGroupRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; public string RoleId; }
	public class InviteToGroupResponse : PlayFabResultCommon { public EntityKey Group; public EntityWithLineage InvitedEntity; public string RoleId; }
	public class AcceptGroupInvitationRequest : PlayFabRequestCommon { public EntityKey Group; public EntityKey Entity; }

	public class ListMembershipRequest : PlayFabRequestCommon { public EntityKey Entity; }
	public class ListMembershipResponse : PlayFabResultCommon { public List<GroupWithRoles> Groups; }
	public class ListMembershipOpportunitiesRequest : PlayFabRequestCommon { public EntityKey Entity; }
	public class ListMembershipOpportunitiesResponse : PlayFabResultCommon { public List<GroupApplication> Applications; }
}
