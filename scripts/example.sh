#!/usr/bin/env bash
# Runs the search example against the Azure AI Search stand-in, starting the stand-in first when it is not running.
# Usage: bash scripts/example.sh TENANT CONTACTS.json KEYWORD
set -euo pipefail
source "$(dirname "$0")/standin.sh"
dotnet "$root/examples/SearchExample/bin/Debug/net10.0/SearchExample.dll" "$@"
