/*
 * Two kinds of relation between objects: association and aggregation.
 */
namespace RenreRio.Sync.Adapters
{
  internal enum RelationType
  {
    Association,
    Aggregation
  }
}
