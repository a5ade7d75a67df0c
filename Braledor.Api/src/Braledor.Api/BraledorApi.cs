/*
 * Abstract base for the API front ends, reached by callers through one object. Derived classes
 * fill the sub-API properties through their protected setters. Sign-in and sign-out report their
 * results through a RestSharp callback instead of a return value. The database account and
 * connection members are synchronous.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace Braledor.Api
{
    /// <summary>
    /// 클라우드(Rest) / 로컬 DB(RemoteDB) API 공통 진입점
    /// </summary>
    public abstract class BraledorApi
    {
        public ICenterApi Center { get; protected set; }
        public IMemberApi Member { get; protected set; }
        public IAnalysisApi Analysis { get; protected set; }
        public IEntityApi Entity { get; protected set; }
        public IMemoApi Memo { get; protected set; }
        public IFood Food { get; protected set; }
        public IFoodKorea FoodKor { get; protected set; }
        public ISoftwareApi Software { get; protected set; }
        public IUtilApi Util { get; protected set; }

        public abstract void SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback);
        public abstract void SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback);

        #region DB 계정
        public abstract bool CreateUser(string sId, string sPwd);
        public abstract void DropUser(string sId);
        /// <summary>
        /// Each account row comes back as an untyped object array, and its column layout is fixed
        /// by the implementing class.
        /// </summary>
        public abstract IList<object[]> SearchAccountList();
        #endregion

        public abstract bool ConnectTryDatabase();
        public abstract void CloseDatabase();
    }
}
