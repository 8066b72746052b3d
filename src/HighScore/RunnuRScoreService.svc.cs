/*
 * Declares a WCF REST contract for a high-score store. A POST with a JSON ScoreEntry body adds a
 * score, and a GET returns a JSON array of entries. Both operations sit at the service root and
 * use the Begin/End asynchronous pattern.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace RunnuR.HighScore
{
    [ServiceContract(Namespace = "")]
    public interface IRunnuRScoreService
    {
        [OperationContract(AsyncPattern = true)]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, UriTemplate = "")]
        IAsyncResult BeginAdd(RunnuR.HighScore.HighScore.ScoreEntry newScore, AsyncCallback callback, object state);
        /// <summary>
        /// Finishes the add started by BeginAdd, using its IAsyncResult.
        /// </summary>
        void EndAdd(IAsyncResult asyncResult);

        [OperationContract(AsyncPattern = true)]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "")]
        IAsyncResult BeginGet(AsyncCallback callback, object state);
        RunnuR.HighScore.HighScore.ScoreEntry[] EndGet(IAsyncResult asyncResult);
    }
}
