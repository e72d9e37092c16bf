#!/usr/bin/env bash
# Builds everything, starts the Azure AI Search stand-in and runs all the tests against it.
set -euo pipefail
source "$(dirname "$0")/standin.sh"
dotnet test "$root/cyvitix.slnx" --no-build
