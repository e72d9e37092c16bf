/*
 * Sentiment score; ToActivity gives Negative for 0.39, Neutral for 0.4 and 0.59, Positive for 0.6.
 */
namespace cyvitix.documents.Models.Call;

public class SentimentAnalysis
{
    public double Score { get; set; }
}
