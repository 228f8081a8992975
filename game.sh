#!/usr/bin/env bash
# ./game.sh start   builds and starts the game; it reads touches from standard input (README)
# ./game.sh test    builds and runs the tests
# PlayStation Mobile maps /Application to the app's files and /Documents to its save folder: here
# /Application is a link to src/ (run as root).
set -e
cd "$(dirname "$0")"
ln -sfn "$PWD/src" /Application
mkdir -p /Documents
case "$1" in
	start)
		dotnet build src/Game.csproj -nologo -v q </dev/null 1>&2
		exec mono src/bin/Debug/net48/Game.exe ;;
	test)
		dotnet test tests/Game.Tests.csproj -nologo </dev/null ;;
	*)
		echo "usage: $0 start|test" >&2
		exit 2 ;;
esac
