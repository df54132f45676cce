/*
 * An empty internal class in the DB namespace, with no members.
 */
namespace Syrovio.Tools.DB
{
  class NamespaceDoc
  {
  }
}
