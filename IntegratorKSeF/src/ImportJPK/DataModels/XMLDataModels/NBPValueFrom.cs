/*
 * Value choices Mid, Ask and Bid; Mid is the zero default value.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum NBPValueFrom
    {
        Mid,
        Ask,
        Bid
    }
}
