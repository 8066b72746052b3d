/*
 * Builds a JSON-over-HTTP WCF client for the remote high-score service and keeps the outcome of an
 * asynchronous fetch of its score list. Create puts together the binding, the web behavior and the
 * address from app settings. The Begin and End methods forward to the channel. ScoreCallback
 * completes a BeginGet call and records the result in Scores and ScoresReady so other code can
 * read them later. The error handler type accepts every error as handled and leaves the fault
 * unchanged.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;

namespace RunnuR.HighScore
{
    public class RunnuRScoreServiceErrorHandler : IErrorHandler
    {
        /// <summary>
        /// Leaves the ref fault argument as it was passed in.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }

        /// <summary>
        /// Returning true tells WCF the error has been handled.
        /// </summary>
        public bool HandleError(Exception error)
        {
            return true;
        }
    }

    public class RunnuRScoreServiceClient : ClientBase<IRunnuRScoreService>, IRunnuRScoreService
    {
        public static RunnuRScoreServiceClient Create()
        {
            // Uses plain HTTP with no transport security. Opening, sending and receiving each give
            // up after 10 seconds, and that shows up as the TimeoutException caught in
            // ScoreCallback.
            WebHttpBinding binding = new WebHttpBinding()
            {
                Security =
                {
                    Mode = WebHttpSecurityMode.None,
                },
                ReceiveTimeout = new TimeSpan(0,0,10),
                SendTimeout = new TimeSpan(0, 0, 10),
                OpenTimeout = new TimeSpan(0, 0, 10),
            };
            // Requests and replies are always JSON. Automatic format selection is off, so the
            // reply format does not follow the request's Accept header.
            WebHttpBehavior webHttpBehavior = new WebHttpBehavior()
                                              {
                                                  DefaultOutgoingRequestFormat = WebMessageFormat.Json,
                                                  DefaultOutgoingResponseFormat = WebMessageFormat.Json,
                                                  AutomaticFormatSelectionEnabled = false,
                                              };


            // The service URL is read from the ScoreServiceAddress app setting, so it can change
            // without rebuilding.
            var address = new EndpointAddress(ConfigurationManager.AppSettings["ScoreServiceAddress"]);
            // The contract is set explicitly and the web behavior is attached to the endpoint. The
            // WebHttpBinding needs that behavior to map the calls onto HTTP requests.
            return new RunnuRScoreServiceClient(binding, address)
            {
                Endpoint =
                {
                    Contract = System.ServiceModel.Description.ContractDescription.GetContract(typeof(IRunnuRScoreService)),
                    Behaviors ={webHttpBehavior}
                }
            };
        }

        /// <summary>
        /// Number of score rows the play screen reserves for network results.
        /// </summary>
        public const int kNumNetEntries = 20;

        /// <summary>
        /// Last list returned by EndGet; it is left unchanged when a fetch fails.
        /// </summary>
        public HighScore.ScoreEntry[] Scores;
        /// <summary>
        /// Outcome of the latest fetch. It starts as NotReady, the enum's default value.
        /// </summary>
        public ReadyState ScoresReady;

        public enum ReadyState
        {
            NotReady,
            Ready,
            Error
        }

        public RunnuRScoreServiceClient()
        {
        }

        public RunnuRScoreServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public RunnuRScoreServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public RunnuRScoreServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public RunnuRScoreServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        #region IRunnuRScoreService Members

        /// <summary>
        /// These members forward to the WCF channel. Each Begin call must be paired with its End
        /// call on the same IAsyncResult to get the result or the exception.
        /// </summary>
        public IAsyncResult BeginAdd(HighScore.ScoreEntry newScore, AsyncCallback callback, object state)
        {
            return Channel.BeginAdd(newScore, callback, state);
        }

        public void EndAdd(IAsyncResult asyncResult)
        {
            Channel.EndAdd(asyncResult);
        }

        public IAsyncResult BeginGet(AsyncCallback callback, object state)
        {
            return Channel.BeginGet(callback, state);
        }

        public HighScore.ScoreEntry[] EndGet(IAsyncResult asyncResult)
        {
            return Channel.EndGet(asyncResult);
        }

        #endregion
        /// <summary>
        /// Shaped as an AsyncCallback for BeginGet. EndGet rethrows any failure of the call, so
        /// success sets Ready and any exception, timeouts included, sets Error instead of escaping
        /// the callback.
        /// </summary>
        public void ScoreCallback(IAsyncResult result)
        {
            try
            {
                Scores = EndGet(result);
                ScoresReady = ReadyState.Ready;
            }
            catch (TimeoutException)
            {
                ScoresReady = ReadyState.Error;
            }
            catch (Exception)
            {
                ScoresReady = ReadyState.Error;
            }
        }
    }
}
