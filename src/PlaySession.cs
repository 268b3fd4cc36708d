namespace PlaySession.Socials
{
}

namespace PlaySession.PlayGame
{
}
