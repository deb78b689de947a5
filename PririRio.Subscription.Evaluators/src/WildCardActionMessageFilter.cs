/*
 * A WCF message filter that matches a message's Action header against a wildcard pattern. In the
 * pattern, * stands for any run of characters and ? for one character. The expression is compiled
 * once, at construction, into an anchored, case-insensitive Regex.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Text.RegularExpressions;

namespace PririRio.Subscription.Evaluators
{
    public class WildCardActionMessageFilter : MessageFilter
    {
        public string WildcardExpression { get; set; }

        private readonly Regex _regex;

        public WildCardActionMessageFilter(string wildcardExpression)
        {
            WildcardExpression = wildcardExpression;

            string pattern = "^" + Regex.Escape(WildcardExpression).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            // Singleline lets .* also match across newlines in the action.
            _regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public override bool Match(Message message)
        {
            return InnerMatch(message.Headers.Action);
        }

        public override bool Match(MessageBuffer messageBuffer)
        {
            // The buffer yields a new Message, which is always closed after its Action is read,
            // even if matching throws.
            Message message = messageBuffer.CreateMessage();
            try
            {
                return InnerMatch(message.Headers.Action);
            }
            finally
            {
                message.Close();
            }
        }

        private bool InnerMatch(string action)
        {
            // Messages with no action, or an empty one, never match, even the pattern *.
            if (String.IsNullOrEmpty(action))
            {
                return (false);
            }

            return (_regex.IsMatch(action));
        }
    }
}
