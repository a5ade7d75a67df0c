/*
 * Implements member lookups and creation under the 'member' resource, and member listing under a
 * center's members path. Lookups pass centerId/id as a path argument. Create and List take no path
 * of their own, so they rewrite ResourceName for one call and then restore it. Before parameters
 * reach the base request builder, AddAccessableParameters removes optional fields that are empty
 * or zero from the dictionary.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using Braledor.Api.Model;

namespace Braledor.Api.Cloud
{
    ///<summary>Member Rest API</summary>
    public class MemberRestApi : Resource, IMemberApi
    {
        public MemberRestApi(IRestClient client)
            : base(client)
        {
            ResourceName = "member";
            // Member fields declared for this resource; the override below trims blank optional
            // ones before the base class handles them.
            AccessableAttributes = new string[] { "idNumber", "name", "birthday", "sex", "height", "groupName", "email", "phone", "weight", "goalWeight", "goalDate", "priority", "playerGroup", "playerNumber", "playerPosition", "isKgLb" };
        }

        /// <summary>
        /// Find Member
        /// </summary>
        /// <param name="memberId">Member Id</param>
        /// <returns>Member Model</returns>
        public IRestResponse<Member> Find(string memberId)
        {
            return Find<Member>(memberId);
        }

        public IRestResponse<Member> Find(string centerId, string id)
        {
            // The path argument is centerId/id, for example 'C1/M1'.
            return Find<Member>(centerId + "/" + id);
        }

        public IRestResponse<Member> ModifyFind(string Oldid, string Newid)
        {
            return null;
        }

        public IRestResponse<object> FindAvailableIdNumber(string centerId)
        {
            return null;
        }


        public RestRequestAsyncHandle Find(string centerId, string id, Action<IRestResponse<Member>, RestRequestAsyncHandle> callback)
        {
            return Find<Member>(centerId + "/" + id, null, callback);
        }

        public IRestResponse<Member> Create(string centerId, Dictionary<string, object> parameters)
        {
            var temp = ResourceName;
            // Create takes no path, so the center id is appended for this call, targeting
            // 'member/C1' for center C1. ResourceName is then restored so other calls on this
            // shared object keep the plain 'member' name.
            ResourceName += "/" + centerId;
            var r = Create<Member>(parameters);
            ResourceName = temp;
            return r;
        }

        public RestRequestAsyncHandle Create(string centerId, Dictionary<string, object> parameters, Action<IRestResponse<Member>, RestRequestAsyncHandle> callback)
        {
            var temp = ResourceName;
            ResourceName += "/" + centerId;
            var r = Create<Member>(parameters, callback);
            ResourceName = temp;
            return r;
        }

        public List<Member> List(string centerId, Dictionary<string, object> prameters)
        {
            var temp = ResourceName;
            // Listing lives under the center resource rather than member. ResourceName is
            // therefore replaced outright with 'center/C1/members', and List is called with an
            // empty path.
            ResourceName = "center/" + centerId + "/members";
            IRestResponse<List<Member>> r;
            var list = List<Member>(string.Empty, prameters, out r);
            ResourceName = temp;
            return list;
        }

        public RestRequestAsyncHandle List(string centerId, Action<IRestResponse<List<Member>>, RestRequestAsyncHandle> callback)
        {
            var temp = ResourceName;
            ResourceName = "center/" + centerId + "/members";
            // A new empty dictionary is passed because this overload takes no parameters from the
            // caller.
            var r = List<Member>(string.Empty, new Dictionary<string, object>(), callback);
            ResourceName = temp;
            return r;
        }

        protected override void AddAccessableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            // Removes keys from the caller's own dictionary, so the caller sees the trimmed
            // dictionary afterward. A null string value also counts as empty and is removed. A
            // value that is not a string throws InvalidCastException.
            if (parameters.ContainsKey("idNumber") && string.IsNullOrEmpty((string)parameters["idNumber"]))
            {
                parameters.Remove("idNumber");
            }
            if (parameters.ContainsKey("groupName") && string.IsNullOrEmpty((string)parameters["groupName"]))
            {
                parameters.Remove("groupName");
            }
            if (parameters.ContainsKey("email") && string.IsNullOrEmpty((string)parameters["email"]))
            {
                parameters.Remove("email");
            }
            if (parameters.ContainsKey("phone") && string.IsNullOrEmpty((string)parameters["phone"]))
            {
                parameters.Remove("phone");
            }
            // weight and goalWeight are unboxed as decimal, so they must be stored as boxed
            // decimal values. A boxed int or double, or null, throws, and a value of exactly 0 is
            // removed.
            if (parameters.ContainsKey("weight") && (decimal)parameters["weight"] == 0)
            {
                parameters.Remove("weight");
            }
            if (parameters.ContainsKey("goalWeight") && (decimal)parameters["goalWeight"] == 0)
            {
                parameters.Remove("goalWeight");
            }
            if (parameters.ContainsKey("goalDate") && string.IsNullOrEmpty((string)parameters["goalDate"]))
            {
                parameters.Remove("goalDate");
            }
            if (parameters.ContainsKey("priority") && string.IsNullOrEmpty((string)parameters["priority"]))
            {
                parameters.Remove("priority");
            }
            if (parameters.ContainsKey("playerGroup") && string.IsNullOrEmpty((string)parameters["playerGroup"]))
            {
                parameters.Remove("playerGroup");
            }
            if (parameters.ContainsKey("playerName") && string.IsNullOrEmpty((string)parameters["playerName"]))
            {
                parameters.Remove("playerName");
            }
            if (parameters.ContainsKey("playerPosition") && string.IsNullOrEmpty((string)parameters["playerPosition"]))
            {
                parameters.Remove("playerPosition");
            }
            if (parameters.ContainsKey("isKgLb") && string.IsNullOrEmpty((string)parameters["isKgLb"]))
            {
                parameters.Remove("isKgLb");
            }
            // Runs last so the base implementation sees only the fields that remain.
            base.AddAccessableParameters(request, parameters);
        }

        public bool DatabaseConnectTry()
        {
            return false;
        }
    }
}
