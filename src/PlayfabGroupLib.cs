/*
 * Wraps PlayFab entity group calls: each method builds a request, turns group id strings into keys
 * with EntityKeyMaker, and sends it. Results are delivered by broadcasting a named message,
 * usually carrying the result, to goCaller and its children. Most failures go to OnSharedError,
 * which logs and drives a message box through messages sent up this object's own hierarchy.
 * CreateGroup, ApplyToGroup and BlockGroupEntity broadcast their failures to goCaller instead, and
 * ChangeMemberRole does both. InviteToGroup starts a chain: OnInvite accepts the invitation at
 * once, then OnAcceptInvite logs it.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.SharedModels;
using PlayFab.EntityModels;

[System.Serializable]
public class PlayfabGroupLib : MonoBehaviour{

	/// <summary>
	/// TypeString comes from the enum name, so both fields describe the same type, e.g.
	/// EntityTypes.group gives Type group and TypeString "group".
	/// </summary>
	public static EntityKey EntityKeyMaker(string entityId, EntityTypes entityType = EntityTypes.group){
		EntityKey result = new EntityKey{Id = entityId, Type = entityType, TypeString = entityType.ToString() };
		return result;
	}

 /// <summary>
 /// Sends the colour first, then the error code and message joined by a newline, and last the OK
 /// message, to this object and its ancestors.
 /// </summary>
 private void OnSharedError(PlayFabError error)
   {
        Debug.Log(error.GenerateErrorReport());//don't delete this plz.
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, error.Error.ToString() + "\n" + error.ErrorMessage);
        gameObject.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
   }
	public void ListMembership(EntityKey entityKey, GameObject goCaller)
	{
		var lmRequest = new ListMembershipRequest
		{
			Entity = entityKey
		};

		PlayFabEntityAPI.ListMembership(lmRequest, (ListMembershipResponse result) => {
			// BroadcastMessage reaches goCaller and all its children; DontRequireReceiver means
			// nobody has to handle it.
			goCaller.BroadcastMessage("OnListMembership", result, SendMessageOptions.DontRequireReceiver);
		}, OnSharedError);
	}

	public void ListGroupApplications(string groupID, GameObject goCaller)
	{
		var req = new ListGroupApplicationsRequest()
		{
			Group = EntityKeyMaker(groupID, EntityTypes.group)
		};
		PlayFab.PlayFabEntityAPI.ListGroupApplications(
			req, 
			(ListGroupApplicationsResponse result) => {
			goCaller.BroadcastMessage("OnListGroupApplications", result, SendMessageOptions.DontRequireReceiver);
		}, OnSharedError);
	}
	public void ListMembershipOpportunities(EntityKey player_entityKey, GameObject goCaller){
		var req = new ListMembershipOpportunitiesRequest()
	    {
            Entity = player_entityKey
		};

		PlayFabEntityAPI.ListMembershipOpportunities(req, (ListMembershipOpportunitiesResponse result) => {
			goCaller.BroadcastMessage("OnListMembershipOpportunities", result, SendMessageOptions.DontRequireReceiver);
		}, OnSharedError);
	}
	
	public void ListGroupMembers(string groupID, GameObject goCaller)
	{
		var req = new ListGroupMembersRequest()
		{
			Group = EntityKeyMaker(groupID, EntityTypes.group)
		};
		
		PlayFabEntityAPI.ListGroupMembers(req, (ListGroupMembersResponse result) => {
			goCaller.BroadcastMessage("OnListGroupMembers", result, SendMessageOptions.DontRequireReceiver);
		}, OnSharedError);
	}

	public void CreateGroup(string groupName, EntityKey entityKey, GameObject goCaller){
		var clearReq = new CreateGroupRequest()
		{
			GroupName = groupName,
			Entity = entityKey
		};
		
		// Failure here is broadcast to goCaller as OnCreateGroupFailed with the error, rather than
		// shown through OnSharedError.
		PlayFabEntityAPI.CreateGroup(clearReq, result => 
            {
               goCaller.BroadcastMessage("OnCreateGroupSuccess", result, SendMessageOptions.DontRequireReceiver);
            }, 
            (error) => 
            {
               goCaller.BroadcastMessage("OnCreateGroupFailed", error, SendMessageOptions.DontRequireReceiver);
            });
	}
	
	public void DeleteGroup(string groupId) {
		var req = new DeleteGroupRequest() {
			Group = EntityKeyMaker(groupId, EntityTypes.group),
		};
		PlayFabEntityAPI.DeleteGroup(req, OnDeleteGroup, OnSharedError);
	}
	
	private void OnDeleteGroup(EmptyResult result) {
		// PlayFab attaches the originating request to the result, so the cast recovers the group
		// id that was sent.
		var request = (DeleteGroupRequest)result.Request;
		Debug.Log("Group Deleted: " + request.Group.Id);
	}
	
	public void InviteToGroup(string groupId, EntityKey entityKey) {
		var req = new InviteToGroupRequest() {
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Entity = entityKey
		};
		PlayFabEntityAPI.InviteToGroup(req, OnInvite, OnSharedError);
	}
	
	/// <summary>
	/// Accepts the invitation immediately for the same group and entity, so inviting and joining
	/// happen in one step.
	/// </summary>
	public void OnInvite(InviteToGroupResponse result) {
		var request = (InviteToGroupRequest)result.Request;
		var req = new AcceptGroupInvitationRequest() {
			Group = EntityKeyMaker(request.Group.Id, EntityTypes.group),
			Entity = request.Entity
		};
		PlayFabEntityAPI.AcceptGroupInvitation(req, OnAcceptInvite, OnSharedError);
	}
	
	public void OnAcceptInvite(EmptyResult result) {
		var request = (AcceptGroupInvitationRequest)result.Request;
		Debug.Log("Entity Added to Group: " + request.Entity.Id + " to " + request.Group.Id);
	}

	public void ApplyToGroup(string groupId, EntityKey entityKey, GameObject goCaller) {
		var req = new ApplyToGroupRequest() {
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Entity = entityKey
		};
		// Both outcomes are broadcast to goCaller, with the result or the error as argument.
		PlayFabEntityAPI.ApplyToGroup(req, (result)=>{
                        goCaller.BroadcastMessage("OnApplyToGroup", result, SendMessageOptions.DontRequireReceiver);
		}, (error)=>{
                       goCaller.BroadcastMessage("OnApplyToGroupError", error, SendMessageOptions.DontRequireReceiver);
		});
	}
	
	public void AcceptGroupApplication(string groupId, EntityKey playerEntityKey, GameObject goCaller) {
		var req = new AcceptGroupApplicationRequest() {
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Entity = playerEntityKey
		};
		PlayFabEntityAPI.AcceptGroupApplication(req, (result)=>{
                       // No options are given, so the default RequireReceiver applies and Unity
                       // logs an error if nothing under goCaller handles OnAcceptApplication.
                       goCaller.BroadcastMessage("OnAcceptApplication", result);
		}, OnSharedError);
	}

	public void RemoveGroupApplication(string groupId, EntityKey playerEntityKey, GameObject goCaller)
	{
		var req = new RemoveGroupApplicationRequest()
		{
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Entity = playerEntityKey
		};
		PlayFabEntityAPI.RemoveGroupApplication(req, (result)=>{
			// Broadcast carries no argument; the default options require a receiver.
			goCaller.BroadcastMessage("OnRemoveGroupApplication");
		}, OnSharedError);
	}

	public void BlockGroupEntity(string groupId, EntityKey playerEntityKey, GameObject goCaller) {
		var req = new BlockEntityRequest() {
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Entity = playerEntityKey
		};
		// Neither broadcast passes the result or the error, only the message name.
		PlayFabEntityAPI.BlockEntity(req, result => goCaller.BroadcastMessage("OnBlockGroupEntity", SendMessageOptions.DontRequireReceiver),
		(error) => {
			goCaller.BroadcastMessage("OnBlockGroupEntityError", SendMessageOptions.DontRequireReceiver);
		});
	} 

	public void RemoveMember(string groupId, EntityKey entityKey, GameObject goCaller){
		var req = new RemoveMembersRequest()
		{
			Group = EntityKeyMaker( groupId, EntityTypes.group),
			Members = new List<EntityKey>(){entityKey}
		};
		
		PlayFabEntityAPI.RemoveMembers(req, (result) => {
                        // RequireReceiver makes Unity log an error if no object handles
                        // OnRemoveMember.
                        goCaller.BroadcastMessage("OnRemoveMember", SendMessageOptions.RequireReceiver);
		}, OnSharedError);
	}
	
	public void ChangeMemberRole(string groupId, EntityKey memberEnittyKey, string destRoleId, string originalRoleId, GameObject goCaller){
		var req = new ChangeMemberRoleRequest() {
			DestinationRoleId = destRoleId,
			Group = EntityKeyMaker(groupId, EntityTypes.group),
			Members = new List<EntityKey>(){memberEnittyKey},
			OriginRoleId = originalRoleId
		};
		// Success and failure broadcast the same OnChangeMemberRole message; failure also shows
		// the shared error box.
		PlayFabEntityAPI.ChangeMemberRole(req, (result) => {
                        goCaller.BroadcastMessage("OnChangeMemberRole", SendMessageOptions.DontRequireReceiver);
		},
		      (error) =>{
                        goCaller.BroadcastMessage("OnChangeMemberRole", SendMessageOptions.DontRequireReceiver);
                        OnSharedError(error);
		});
	}

}
